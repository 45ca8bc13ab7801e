/*
 * Builds and holds the Help screen's widgets: a collection named "Help" on a desktop, one
 * non-movable window 640 units wide inside it, and the text, script and push buttons in that
 * window. Each screen layout has its own pair of builders: one for the window and one for its
 * buttons. CreateCollection or AddCollectionToDesktop reads the MWin's layout and runs the
 * matching window builder. That builder fills a Window.CreateInfo, adds the window, runs its
 * buttons builder and then makes this object the window's controller. Widgets are kept in public
 * fields that each builder nulls before filling; the per-frame callbacks are empty and
 * ButtonsCallback returns false for every button.
 */
using System;

using Engine;
using Engine.GUI;

namespace Solitaire.GUI
{
	/// <summary>
	/// Controller for the Help collection. Apart from the program link, the fields below hold
	/// references to the created collection, window and widgets so other code can reach them after
	/// a build.
	/// </summary>
	public class HelpCollectionController : CollectionController
	{
		/// <summary>
		/// Program taken from the MWin; stays null when neither the constructor nor SetScreensVar
		/// finds an MWin.
		/// </summary>
		public Program _program;

		/// <summary>
		/// Set only when AddCollectionToDesktop succeeds; cleared at the start of each attempt and
		/// by RemoveVars.
		/// </summary>
		public Collection					_collection;

		/// <summary>
		/// The single "MainWin" window of the Help collection, replaced by whichever window builder
		/// ran last; null after a failed AddWindow.
		/// </summary>
		public Window						_mainWinWindow;
		/// <summary>
		/// Text-type buttons: a background panel, the title and a black panel behind the script.
		/// The Normal and tablet builders create all three, while the phone builders create only
		/// the title.
		/// </summary>
		public Button						_mainWinBgText,
											   _mainWinTitleText,
											   _mainWinScriptBgText;
		/// <summary>
		/// Script button holding the help content; every layout builder creates it.
		/// </summary>
		public ScriptButton					_mainWinScriptScript;
		/// <summary>
		/// Sixteen glossary push buttons, created only by the Normal builder in two rows of eight.
		/// The tutorial and done buttons are created by every layout but stay visible only in
		/// Normal.
		/// </summary>
		public Button						_mainWinGlos1Button,
											   _mainWinGlos2Button,
											   _mainWinGlos3Button,
											   _mainWinGlos4Button,
											   _mainWinGlos5Button,
											   _mainWinGlos6Button,
											   _mainWinGlos7Button,
											   _mainWinGlos8Button,
											   _mainWinGlos9Button,
											   _mainWinGlos10Button,
											   _mainWinGlos11Button,
											   _mainWinGlos12Button,
											   _mainWinGlos13Button,
											   _mainWinGlos14Button,
											   _mainWinGlos15Button,
											   _mainWinGlos16Button,
											   _mainWinTutorialButton,
											   _mainWinDoneButton;
		
		/// <summary>
		/// Clears every widget field, then, when screens is given, takes the MWin and program from
		/// it through SetScreensVar. If screens is null, _program can still come from _mwin when
		/// _mwin holds a value after base construction; otherwise _program stays null.
		/// </summary>
		public HelpCollectionController( MWin mwin, Screens screens ) : base( mwin, screens )
		{ 
			_program = null;
		
			// RemoveVars clears only the collection and widget fields, so _mwin and _program are
			// left for the lines below to fill.
			RemoveVars();
		
			if( screens != null )
			{
				this.SetScreensVar( screens );
			}
			// Repeats the program lookup so that the case where screens was null is also covered.
			if( _mwin != null )
			{
				_program = _mwin._program;
			}
		}
		
		/// <summary>
		/// Same steps as the two-argument constructor, but the base receives no MWin. Whatever
		/// _mwin holds afterwards decides _program when screens is null.
		/// </summary>
		public HelpCollectionController( Screens screens ) : base( screens )
		{ 
			_program = null;
		
			RemoveVars();
		
			if( screens != null )
			{
				this.SetScreensVar( screens );
			}
			if( _mwin != null )
			{
				_program = _mwin._program;
			}
		}
		
		/// <summary>
		/// Links this controller to screens and copies its MWin, and that MWin's program, into
		/// _mwin and _program. The assertion requires both screens and its MWin to be non-null,
		/// because the following lines dereference them.
		/// </summary>
		public void SetScreensVar( Screens screens )
		{
			Log.Assert( screens != null && screens.GetMWin() != null, "" );
		
			this.SetScreens( screens );
			_mwin = screens.GetMWin();

			_program = _mwin._program;
		}
		
		/// <summary>
		/// The starting, tick and render hooks are empty, so this screen does no work on start or
		/// per frame.
		/// </summary>
		public override void StartingCB( object extraData )
		{
		}
		
		public override void TickCB()
		{
		}
		
		public override void RenderCB( RenderStage renderStage )
		{
		}
		
		/// <summary>
		/// Returns false for every button, including the glossary, tutorial and done buttons; no
		/// click is acted on here.
		/// </summary>
		public override bool ButtonsCallback( Button b, Button.CallbackInfo ci )
		{
			return false;
		}


		/// <summary>
		/// Sets the screens link first, then registers this controller under screenId and returns
		/// AddScreen's result.
		/// </summary>
		public bool AddToScreens( Screens screens, FourCharId screenId )
		{
			Log.Assert( screens != null, "" );

			this.SetScreensVar( screens );

			return screens.AddScreen( screenId, this );
		}
		
		/// <summary>
		/// Builds on the MWin's own desktop. Returns true only when AddCollectionToDesktop returns
		/// a collection; a null mwinp is logged and gives false.
		/// </summary>
		public override bool CreateCollection( MWin mwinp )
		{
			if( mwinp == null )
			{
				Log.Error( "No mwinp" );

				return false;
			}

			if( this.AddCollectionToDesktop( mwinp, mwinp.GetDesktop() ) == null )
			{
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// Creates the "Help" collection and its window for the MWin's current screen layout, and
		/// returns the collection or null. _collection is cleared first, so a failed call leaves it
		/// null rather than pointing at an earlier collection.
		/// </summary>
		public Collection AddCollectionToDesktop( MWin mwinp, Desktop desktop )
		{
			_collection = null;

			if( mwinp == null )
			{
				Log.Error( "No mwinp" );

				return null;
			}

			// A non-null desktop argument wins; otherwise the MWin's default desktop is used, and
			// a missing default is logged as an error.
			Desktop desktoptouse;

			if( desktop != null )
			{
				desktoptouse = desktop;
			}
			else
			{
				desktoptouse = mwinp.GetDesktop();
				if( desktoptouse == null )
				{
					Log.Error( "Could not get default desktop" );

					return null;
				}
			}
			
			// A null result from AddCollection is logged and makes the method return null without
			// touching _collection again.
			Collection collection = desktoptouse.AddCollection( "Help" );
			if( collection != null )
			{
				bool done = false;

				// Records the MWin's layout on the collection. Each window builder then calls
				// SetScreenLayout again with its own value; the Normal builder, for example, sets
				// Desktop.
				collection.SetScreenLayout( mwinp.GetScreenLayout() );

				// Each check compares the same layout value against one member and, on a match,
				// runs that layout's window builder and sets done.
				if( mwinp.GetScreenLayout() == Program.Layout.Normal )
				{
					AddMainWinWindowToCollectionNormal( collection );

					done = true;
				}
				if( mwinp.GetScreenLayout() == Program.Layout.PhonePortrait )
				{
					AddMainWinWindowToCollectionIPhonePortrait( collection );

					done = true;
				}
				if( mwinp.GetScreenLayout() == Program.Layout.PhoneLandscape )
				{
					AddMainWinWindowToCollectionIPhoneLandscape( collection );

					done = true;
				}
				if( mwinp.GetScreenLayout() == Program.Layout.TabletPortrait )
				{
					AddMainWinWindowToCollectionIPadPortrait( collection );

					done = true;
				}
				if( mwinp.GetScreenLayout() == Program.Layout.TabletLandscape )
				{
					AddMainWinWindowToCollectionIPadLandscape( collection );

					done = true;
				}

				if( !done && mwinp.GetScreenLayout() == Program.Layout.TabletPortrait )
				{
					AddMainWinWindowToCollectionIPhonePortrait( collection );

					done = true;
				}
				if( !done && mwinp.GetScreenLayout() == Program.Layout.TabletLandscape )
				{
					AddMainWinWindowToCollectionIPhoneLandscape( collection );

					done = true;
				}

				// Any layout value not matched above falls back to the Normal window.
				if( !done )
				{
					AddMainWinWindowToCollectionNormal( collection );

					done = true;
				}
			}
			else
			{
				Log.Error( "Could not create collection 'Help'" );

				return null;
			}

			// Stored whenever AddCollection succeeded. The window builder's return value is not
			// inspected, so a failed AddWindow still yields a non-null collection here.
			_collection = collection;
			
			return collection;
		}
			
		/// <summary>
		/// Adds only the buttons, not a window, to an existing window w for the given layout, using
		/// the same mapping as AddCollectionToDesktop. Returns false only for a null w; otherwise
		/// done ends true, because the buttons builders' own results are not passed back.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout( Program.Layout layout, Window w )
		{
			if( w == null )
			{
				Log.ErrorDoesNotExist();

				return false;
			}

			bool done = false;
			
			if( layout == Program.Layout.Normal )
			{
				AddMainWinWindowButtonsToWindowNormal( w );

				done = true;
			}
			if( layout == Program.Layout.PhonePortrait )
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait( w );

				done = true;
			}
			if( layout == Program.Layout.PhoneLandscape )
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape( w );

				done = true;
			}
			if( layout == Program.Layout.TabletPortrait )
			{
				AddMainWinWindowButtonsToWindowIPadPortrait( w );

				done = true;
			}
			if( layout == Program.Layout.TabletLandscape )
			{
				AddMainWinWindowButtonsToWindowIPadLandscape( w );

				done = true;
			}

			if( !done && layout == Program.Layout.TabletPortrait )
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait( w );

				done = true;
			}
			if( !done && layout == Program.Layout.TabletLandscape )
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape( w );

				done = true;
			}

			// Unmatched layouts get the Normal buttons, as in AddCollectionToDesktop.
			if( !done )
			{
				AddMainWinWindowButtonsToWindowNormal( w );

				done = true;
			}

			return done;
		}
		
		/// <summary>
		/// Builds the Normal window: 640x480 at the origin, with no title bar, hide button or extra
		/// button. Title text colour, scale and alignment are still applied although HasTitleBar is
		/// false.
		/// </summary>
		public Window AddMainWinWindowToCollectionNormal( Collection c )
		{
			// Cleared first so a failed AddWindow leaves null instead of a window from an earlier
			// build.
			_mainWinWindow = null;
			
			Window.CreateInfo windowci = new Window.CreateInfo();
			windowci.Type = Window.WindowType.Normal;
			windowci.X = 00.00f;
			windowci.Y = 00.00f;
			windowci.W = 640.00f;
			windowci.H = 480.00f;
			windowci.Moveable = Window.MoveableType.NotMoveable;
			windowci.HasHideButton = false;
			windowci.HasExtraButton = false;
			windowci.HasTitleBar = false;
			windowci.TitleTexbutId = "MWIN_TEXBUT_NONE";
			windowci.HideTexbutId = null;
			windowci.ExtraTexbutId = null;
			windowci.BackTexbutId = "MWIN_TEXBUT_NONE";
			windowci.TitleFontId = "MWIN_FONT_DEFAULT";
			windowci.TitleStr = null;
			windowci.HideButtonStr = null;
			windowci.ExtraButtonStr = null;
			windowci.TitleLangToken = null;
			windowci.HideButtonLangToken = null;
			windowci.ExtraButtonLangToken = null;
			
			// Sets the collection's layout to Desktop rather than Normal, overriding the value
			// AddCollectionToDesktop applied.
			c.SetScreenLayout( Program.Layout.Desktop );

			_mainWinWindow = c.AddWindow( "MainWin", windowci );
			if( _mainWinWindow == null )
			{
				Log.Error( "Could not add window" );

				return null;
			}
			
			_mainWinWindow.SetTitleTextColour( 1.00f, 1.00f, 1.00f, 1.00f );
			_mainWinWindow.SetTitleTextScale( 1.0f, 1.0f );
			_mainWinWindow.SetTitleTextAlign( Font.TextAlign.Left );
			
			_mainWinWindow.SetExtraSize( 0.0f, 0.0f );
			
			// A buttons failure is only logged; the window is still given this controller and
			// returned.
			if( !AddMainWinWindowButtonsToWindowNormal( _mainWinWindow ) )
			{
				Log.Error( "Could not add buttons to window" );
			}

			_mainWinWindow.SetController( this);
			
			return _mainWinWindow;
		}
		
		/// <summary>
		/// Creates the Normal layout's full widget set in the window's first group: background,
		/// title, script background, script, 16 glossary buttons, tutorial and done. Each add is
		/// checked on its own and res collects failures, so the remaining widgets are still
		/// attempted after one fails. The result is false if any add returned null.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowNormal( Window w )
		{
			// Every field this method sets is nulled first, so a widget whose add fails ends up
			// null rather than keeping a reference from a previous build.
			_mainWinBgText =
			_mainWinTitleText =
			_mainWinScriptBgText = null;
			_mainWinScriptScript = null;
			_mainWinGlos1Button =
			_mainWinGlos2Button =
			_mainWinGlos3Button =
			_mainWinGlos4Button =
			_mainWinGlos5Button =
			_mainWinGlos6Button =
			_mainWinGlos7Button =
			_mainWinGlos8Button =
			_mainWinGlos9Button =
			_mainWinGlos10Button =
			_mainWinGlos11Button =
			_mainWinGlos12Button =
			_mainWinGlos13Button =
			_mainWinGlos14Button =
			_mainWinGlos15Button =
			_mainWinGlos16Button =
			_mainWinTutorialButton =
			_mainWinDoneButton = null;
			
			if( w == null )
			{
				Log.Error( "No window" );
				
				return false;
			}

			bool res = true;
		
			// Bg is the 410x320 panel at (215,105), with its right edge at 625 and bottom at 425;
			// the title, script and glossary rows are laid out against it.
			_mainWinBgText = w.GetFirstGroup().AddButton( "Bg", Button.ButtonType.Text, "Back1", "", 215.00f, 105.00f, 410.00f, 320.00f );
			if( _mainWinBgText != null )
			{
				_mainWinBgText.SetFont( "Main" );
				_mainWinBgText.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinBgText.SetTextScale( 1.0f, 1.0f );
				_mainWinBgText.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}

			// The title is 36 high at y=69, so its bottom (69+36=105) meets the top of Bg.
			_mainWinTitleText = w.GetFirstGroup().AddButton( "Title", Button.ButtonType.Text, "Back1", "Title", 215.00f, 069.00f, 410.00f, 36.00f );
			if( _mainWinTitleText != null )
			{
				_mainWinTitleText.SetFont( "Main" );
				_mainWinTitleText.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinTitleText.SetTextScale( 1.0f, 1.0f );
				_mainWinTitleText.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}

			// Black panel inset from Bg: left edge 220 against 215, right edge 220+401=621 against
			// 625, and bottom 109+261=370.
			_mainWinScriptBgText = w.GetFirstGroup().AddButton( "ScriptBg", Button.ButtonType.Text, "Black", "", 220.00f, 109.00f, 401.00f, 261.00f );
			if( _mainWinScriptBgText != null )
			{
				_mainWinScriptBgText.SetFont( "Main" );
				_mainWinScriptBgText.SetTextColour( 1.00f, 1.00f, 1.00f, 0.70f );
				_mainWinScriptBgText.SetTextScale( 1.0f, 1.0f );
				_mainWinScriptBgText.SetTextAlign( Font.TextAlign.Left );
			}
			else
			{
				res = false;
			}

			// The script area sits about 4 units inside ScriptBg on each side: left 224.17 against
			// 220, right 224.17+393=617.17 against 621. Its bottom at 366.37 stays above the
			// glossary row at 371.
			_mainWinScriptScript = w.GetFirstGroup().AddScriptButton( "Script", "MWIN_TEXBUT_NONE", 224.17f, 113.37f, 393.00f, 253.00f );
			if( _mainWinScriptScript != null )
			{
				_mainWinScriptScript.SetFont( "Main" );
				_mainWinScriptScript.SetTextColour( 1.00f, 1.00f, 1.00f, 0.70f );
				_mainWinScriptScript.SetTextScale( 1.0f, 1.0f );
				_mainWinScriptScript.SetTextAlign( Font.TextAlign.Left );
			}
			else
			{
				res = false;
			}
			
			// Glossary grid: eight 31x21 buttons per row at x = 222, 258, 293, 329, 364, 400, 435
			// and 470, leaving gaps of 4 or 5 units. Every button starts with the same label and a
			// 0.9 text scale.
			_mainWinGlos1Button = w.GetFirstGroup().AddButton( "Glos1", Button.ButtonType.PushButton, "Main", "Glos N", 222.00f, 371.00f, 031.00f, 21.00f );
			if( _mainWinGlos1Button != null )
			{
				_mainWinGlos1Button.SetFont( "Main" );
				_mainWinGlos1Button.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinGlos1Button.SetTextScale( 0.9f, 0.9f );
				_mainWinGlos1Button.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}
			
			_mainWinGlos2Button = w.GetFirstGroup().AddButton( "Glos2", Button.ButtonType.PushButton, "Main", "Glos N", 258.00f, 371.00f, 031.00f, 21.00f );
			if( _mainWinGlos2Button != null )
			{
				_mainWinGlos2Button.SetFont( "Main" );
				_mainWinGlos2Button.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinGlos2Button.SetTextScale( 0.9f, 0.9f );
				_mainWinGlos2Button.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}
			
			_mainWinGlos3Button = w.GetFirstGroup().AddButton( "Glos3", Button.ButtonType.PushButton, "Main", "Glos N", 293.00f, 371.00f, 031.00f, 21.00f );
			if( _mainWinGlos3Button != null )
			{
				_mainWinGlos3Button.SetFont( "Main" );
				_mainWinGlos3Button.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinGlos3Button.SetTextScale( 0.9f, 0.9f );
				_mainWinGlos3Button.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}
			
			_mainWinGlos4Button = w.GetFirstGroup().AddButton( "Glos4", Button.ButtonType.PushButton, "Main", "Glos N", 329.00f, 371.00f, 031.00f, 21.00f );
			if( _mainWinGlos4Button != null )
			{
				_mainWinGlos4Button.SetFont( "Main" );
				_mainWinGlos4Button.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinGlos4Button.SetTextScale( 0.9f, 0.9f );
				_mainWinGlos4Button.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}
			
			_mainWinGlos5Button = w.GetFirstGroup().AddButton( "Glos5", Button.ButtonType.PushButton, "Main", "Glos N", 364.00f, 371.00f, 031.00f, 21.00f );
			if( _mainWinGlos5Button != null )
			{
				_mainWinGlos5Button.SetFont( "Main" );
				_mainWinGlos5Button.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinGlos5Button.SetTextScale( 0.9f, 0.9f );
				_mainWinGlos5Button.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}
			
			_mainWinGlos6Button = w.GetFirstGroup().AddButton( "Glos6", Button.ButtonType.PushButton, "Main", "Glos N", 400.00f, 371.00f, 031.00f, 21.00f );
			if( _mainWinGlos6Button != null )
			{
				_mainWinGlos6Button.SetFont( "Main" );
				_mainWinGlos6Button.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinGlos6Button.SetTextScale( 0.9f, 0.9f );
				_mainWinGlos6Button.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}
			
			_mainWinGlos7Button = w.GetFirstGroup().AddButton( "Glos7", Button.ButtonType.PushButton, "Main", "Glos N", 435.00f, 371.00f, 031.00f, 21.00f );
			if( _mainWinGlos7Button != null )
			{
				_mainWinGlos7Button.SetFont( "Main" );
				_mainWinGlos7Button.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinGlos7Button.SetTextScale( 0.9f, 0.9f );
				_mainWinGlos7Button.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}
			
			_mainWinGlos8Button = w.GetFirstGroup().AddButton( "Glos8", Button.ButtonType.PushButton, "Main", "Glos N", 470.00f, 371.00f, 031.00f, 21.00f );
			if( _mainWinGlos8Button != null )
			{
				_mainWinGlos8Button.SetFont( "Main" );
				_mainWinGlos8Button.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinGlos8Button.SetTextScale( 0.9f, 0.9f );
				_mainWinGlos8Button.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}
			
			// The second row is at y=395, a 3-unit gap below the first row's bottom (371+21=392),
			// and reuses the same column positions.
			_mainWinGlos9Button = w.GetFirstGroup().AddButton( "Glos9", Button.ButtonType.PushButton, "Main", "Glos N", 222.00f, 395.00f, 031.00f, 21.00f );
			if( _mainWinGlos9Button != null )
			{
				_mainWinGlos9Button.SetFont( "Main" );
				_mainWinGlos9Button.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinGlos9Button.SetTextScale( 0.9f, 0.9f );
				_mainWinGlos9Button.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}
			
			_mainWinGlos10Button = w.GetFirstGroup().AddButton( "Glos10", Button.ButtonType.PushButton, "Main", "Glos N", 258.00f, 395.00f, 031.00f, 21.00f );
			if( _mainWinGlos10Button != null )
			{
				_mainWinGlos10Button.SetFont( "Main" );
				_mainWinGlos10Button.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinGlos10Button.SetTextScale( 0.9f, 0.9f );
				_mainWinGlos10Button.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}
			
			_mainWinGlos11Button = w.GetFirstGroup().AddButton( "Glos11", Button.ButtonType.PushButton, "Main", "Glos N", 293.00f, 395.00f, 031.00f, 21.00f );
			if( _mainWinGlos11Button != null )
			{
				_mainWinGlos11Button.SetFont( "Main" );
				_mainWinGlos11Button.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinGlos11Button.SetTextScale( 0.9f, 0.9f );
				_mainWinGlos11Button.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}
			
			_mainWinGlos12Button = w.GetFirstGroup().AddButton( "Glos12", Button.ButtonType.PushButton, "Main", "Glos N", 329.00f, 395.00f, 031.00f, 21.00f );
			if( _mainWinGlos12Button != null )
			{
				_mainWinGlos12Button.SetFont( "Main" );
				_mainWinGlos12Button.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinGlos12Button.SetTextScale( 0.9f, 0.9f );
				_mainWinGlos12Button.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}
			
			_mainWinGlos13Button = w.GetFirstGroup().AddButton( "Glos13", Button.ButtonType.PushButton, "Main", "Glos N", 364.00f, 395.00f, 031.00f, 21.00f );
			if( _mainWinGlos13Button != null )
			{
				_mainWinGlos13Button.SetFont( "Main" );
				_mainWinGlos13Button.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinGlos13Button.SetTextScale( 0.9f, 0.9f );
				_mainWinGlos13Button.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}
			
			_mainWinGlos14Button = w.GetFirstGroup().AddButton( "Glos14", Button.ButtonType.PushButton, "Main", "Glos N", 400.00f, 395.00f, 031.00f, 21.00f );
			if( _mainWinGlos14Button != null )
			{
				_mainWinGlos14Button.SetFont( "Main" );
				_mainWinGlos14Button.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinGlos14Button.SetTextScale( 0.9f, 0.9f );
				_mainWinGlos14Button.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}
			
			_mainWinGlos15Button = w.GetFirstGroup().AddButton( "Glos15", Button.ButtonType.PushButton, "Main", "Glos N", 435.00f, 395.00f, 031.00f, 21.00f );
			if( _mainWinGlos15Button != null )
			{
				_mainWinGlos15Button.SetFont( "Main" );
				_mainWinGlos15Button.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinGlos15Button.SetTextScale( 0.9f, 0.9f );
				_mainWinGlos15Button.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}
			
			_mainWinGlos16Button = w.GetFirstGroup().AddButton( "Glos16", Button.ButtonType.PushButton, "Main", "Glos N", 470.00f, 395.00f, 031.00f, 21.00f );
			if( _mainWinGlos16Button != null )
			{
				_mainWinGlos16Button.SetFont( "Main" );
				_mainWinGlos16Button.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinGlos16Button.SetTextScale( 0.9f, 0.9f );
				_mainWinGlos16Button.SetTextAlign( Font.TextAlign.Center );
			}
			else
			{
				res = false;
			}
			
			// Tutorial spans x 570 to 619.96, inside Bg's right edge of 625. Its text is bound to
			// the Help_Tutorial language token.
			_mainWinTutorialButton = w.GetFirstGroup().AddButton( "Tutorial", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Tutorial", 570.00f, 391.80f, 49.96f, 26.00f );
			if( _mainWinTutorialButton != null )
			{
				_mainWinTutorialButton.SetFont( "Main" );
				_mainWinTutorialButton.SetTextColour( 1.00f, 1.00f, 1.00f, 0.70f );
				_mainWinTutorialButton.SetTextScale( 0.9f, 0.9f );
				_mainWinTutorialButton.SetTextAlign( Font.TextAlign.Center );
				
				_mainWinTutorialButton.SetTextLanguageToken( "Help_Tutorial" );
			}
			else
			{
				res = false;
			}
			
			// Done's top at 426 is one unit below Bg's bottom of 425, and it ends at 457 inside
			// the 480-high window. Its text is bound to Common_ButtonDone.
			_mainWinDoneButton = w.GetFirstGroup().AddButton( "Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Done", 364.00f, 426.00f, 112.00f, 31.00f );
			if( _mainWinDoneButton != null )
			{
				_mainWinDoneButton.SetFont( "Main" );
				_mainWinDoneButton.SetTextColour( 1.00f, 1.00f, 1.00f, 0.70f );
				_mainWinDoneButton.SetTextScale( 1.0f, 1.0f );
				_mainWinDoneButton.SetTextAlign( Font.TextAlign.Center );
				
				_mainWinDoneButton.SetTextLanguageToken( "Common_ButtonDone" );
			}
			else
			{
				res = false;
			}
				
			// A single log line covers any number of failed adds.
			if( !res )
			{
				Log.Error( "Could not add button(s) to window" );
				
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Phone portrait window: it starts at y=50 and is 430 high, so its bottom (50+430=480)
		/// matches the Normal window's. It has a title bar plus hide and extra buttons labelled
		/// through the Common_ButtonGoBack and Help_Tutorial tokens.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhonePortrait( Collection c )
		{
			_mainWinWindow = null;
			
			Window.CreateInfo windowci = new Window.CreateInfo();
			windowci.Type = Window.WindowType.Normal;
			windowci.X = 00.00f;
			windowci.Y = 50.00f;
			windowci.W = 640.00f;
			windowci.H = 430.00f;
			windowci.Moveable = Window.MoveableType.NotMoveable;
			windowci.HasHideButton = true;
			windowci.HasExtraButton = true;
			windowci.HasTitleBar = true;
			windowci.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			windowci.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			windowci.ExtraTexbutId = "MWIN_TEXBUT_DEFAULT";
			windowci.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
			windowci.TitleFontId = "Main";
			windowci.TitleStr = "Title";
			windowci.HideButtonStr = "Back";
			windowci.ExtraButtonStr = "Tutorial";
			windowci.TitleLangToken = null;
			windowci.HideButtonLangToken = "Common_ButtonGoBack";
			windowci.ExtraButtonLangToken = "Help_Tutorial";
			
			// Overrides the layout set by AddCollectionToDesktop with PhonePortrait.
			c.SetScreenLayout( Program.Layout.PhonePortrait );

			_mainWinWindow = c.AddWindow( "MainWin", windowci );
			if( _mainWinWindow == null )
			{
				Log.Error( "Could not add window" );

				return null;
			}
			
			_mainWinWindow.SetTitleTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
			_mainWinWindow.SetTitleTextScale( 1.0f, 1.0f );
			_mainWinWindow.SetTitleTextAlign( Font.TextAlign.Center );
			
			_mainWinWindow.SetExtraSize( 0.0f, 0.0f );
			
			// As in the Normal builder, a buttons failure is logged but does not stop the window
			// from getting its controller and being returned.
			if( !AddMainWinWindowButtonsToWindowIPhonePortrait( _mainWinWindow ) )
			{
				Log.Error( "Could not add buttons to window" );
			}
			
			_mainWinWindow.SetController( this );
			
			return _mainWinWindow;
		}

		/// <summary>
		/// Phone portrait creates only the title, script, done and tutorial widgets; title, done
		/// and tutorial are hidden right after creation, leaving the script visible. Bg, ScriptBg
		/// and the glossary fields are not reset here and keep whatever an earlier build stored.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhonePortrait( Window w )
		{
			_mainWinTitleText = null;
			_mainWinScriptScript = null;
			_mainWinDoneButton =
			_mainWinTutorialButton = null;
			
			if( w == null )
			{
				Log.Error( "No window" );
				
				return false;
			}

			bool res = true;
		
			_mainWinTitleText = w.GetFirstGroup().AddButton( "Title", Button.ButtonType.Text, "Back1", "Title", 45.00f, 15.00f, 095.00f, 50.00f );
			if( _mainWinTitleText != null )
			{
				_mainWinTitleText.SetFont( "Main" );
				_mainWinTitleText.SetTextColour( 1.00f, 1.00f, 1.00f, 0.75f );
				_mainWinTitleText.SetTextScale( 1.3f, 1.42f );
				_mainWinTitleText.SetTextAlign( Font.TextAlign.Center );
				
				_mainWinTitleText.Hide();
			}
			else
			{
				res = false;
			}
			
			// The script fills the window with a 10-unit margin on each side (10+620=630 of 640).
			// It carries the Black texture itself, and this layout adds no ScriptBg panel.
			_mainWinScriptScript = w.GetFirstGroup().AddScriptButton( "Script", "Black", 10.00f, 05.00f, 620.00f, 420.00f );
			if( _mainWinScriptScript != null )
			{
				_mainWinScriptScript.SetFont( "Main" );
				_mainWinScriptScript.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinScriptScript.SetTextScale( 1.0f, 1.0f );
				_mainWinScriptScript.SetTextAlign( Font.TextAlign.Left );
			}
			else
			{
				res = false;
			}
			
			// Done's right edge is 470.65+139.77=610.42, about 29.6 units from the window's right
			// side.
			_mainWinDoneButton = w.GetFirstGroup().AddButton( "Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Ok", 470.65f, 380.00f, 139.77f, 40.00f );
			if( _mainWinDoneButton != null )
			{
				_mainWinDoneButton.SetFont( "Main" );
				_mainWinDoneButton.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinDoneButton.SetTextScale( 1.0f, 1.0f );
				_mainWinDoneButton.SetTextAlign( Font.TextAlign.Center );
				
				_mainWinDoneButton.Hide();
			}
			else
			{
				res = false;
			}
			
			// Tutorial is centred: 238.84+162.33/2 = 320.005, half of the 640 width.
			_mainWinTutorialButton = w.GetFirstGroup().AddButton( "Tutorial", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Tutorial", 238.84f, 380.00f, 162.33f, 40.00f );
			if( _mainWinTutorialButton != null )
			{
				_mainWinTutorialButton.SetFont( "Main" );
				_mainWinTutorialButton.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinTutorialButton.SetTextScale( 1.0f, 1.0f );
				_mainWinTutorialButton.SetTextAlign( Font.TextAlign.Center );
				
				_mainWinTutorialButton.Hide();
			}
			else
			{
				res = false;
			}
				
			if( !res )
			{
				Log.Error( "Could not add button(s) to window" );
				
				return false;
			}
			
			return true;
		}
			
		/// <summary>
		/// Phone landscape window: y=55 and height 425, so its bottom is again at 480. It has the
		/// same title bar and button tokens as phone portrait.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPhoneLandscape( Collection c )
		{
			_mainWinWindow = null;
			
			Window.CreateInfo windowci = new Window.CreateInfo();
			windowci.Type = Window.WindowType.Normal;
			windowci.X = 00.00f;
			windowci.Y = 55.00f;
			windowci.W = 640.00f;
			windowci.H = 425.00f;
			windowci.Moveable = Window.MoveableType.NotMoveable;
			windowci.HasHideButton = true;
			windowci.HasExtraButton = true;
			windowci.HasTitleBar = true;
			windowci.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			windowci.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			windowci.ExtraTexbutId = "MWIN_TEXBUT_DEFAULT";
			windowci.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
			windowci.TitleFontId = "Main";
			windowci.TitleStr = "Title";
			windowci.HideButtonStr = "Back";
			windowci.ExtraButtonStr = "Tutorial";
			windowci.TitleLangToken = null;
			windowci.HideButtonLangToken = "Common_ButtonGoBack";
			windowci.ExtraButtonLangToken = "Help_Tutorial";
			
			c.SetScreenLayout( Program.Layout.PhoneLandscape );
			
			_mainWinWindow = c.AddWindow( "MainWin", windowci );
			if( _mainWinWindow == null )
			{
				Log.Error( "Could not add window" );

				return null;
			}

			_mainWinWindow.SetTitleTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
			_mainWinWindow.SetTitleTextScale( 1.0f, 1.0f );
			_mainWinWindow.SetTitleTextAlign( Font.TextAlign.Center );
			
			_mainWinWindow.SetExtraSize( 0.0f, 0.0f );
			
			if( !AddMainWinWindowButtonsToWindowIPhoneLandscape( _mainWinWindow ) )
			{
				Log.Error( "Could not add buttons to window" );
			}
			
			_mainWinWindow.SetController( this );
			
			return _mainWinWindow;
		}
		
		/// <summary>
		/// Same widget set and hiding as phone portrait, with landscape positions. The title, done
		/// and tutorial widgets also call UseStandardHeight(true) before styling.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhoneLandscape( Window w )
		{
			_mainWinTitleText = null;
			_mainWinScriptScript = null;
			_mainWinDoneButton =
			_mainWinTutorialButton = null;
			
			if( w == null )
			{
				Log.Error( "No window" );
				
				return false;
			}

			bool res = true;
		
			_mainWinTitleText = w.GetFirstGroup().AddButton( "Title", Button.ButtonType.Text, "Back1", "Title", 29.57f, 00.00f, 55.43f, 50.00f );
			if( _mainWinTitleText != null )
			{
				_mainWinTitleText.UseStandardHeight( true );
				_mainWinTitleText.SetFont( "Main" );
				_mainWinTitleText.SetTextColour( 1.00f, 1.00f, 1.00f, 0.75f );
				_mainWinTitleText.SetTextScale( 1.3f, 1.42f );
				_mainWinTitleText.SetTextAlign( Font.TextAlign.Center );
				
				_mainWinTitleText.Hide();
			}
			else
			{
				res = false;
			}
			
			// The script spans x 5 to 635 and y 7.5 to 417.5 of the 425-high window.
			_mainWinScriptScript = w.GetFirstGroup().AddScriptButton( "Script", "Black", 05.00f, 07.50f, 630.00f, 410.00f );
			if( _mainWinScriptScript != null )
			{
				_mainWinScriptScript.SetFont( "Main" );
				_mainWinScriptScript.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinScriptScript.SetTextScale( 1.0f, 1.0f );
				_mainWinScriptScript.SetTextAlign( Font.TextAlign.Left );
			}
			else
			{
				res = false;
			}
			
			// Done and tutorial share a top of 370 and a height of 50. Done ends at
			// 510.42+100=610.42, the same right edge as in portrait.
			_mainWinDoneButton = w.GetFirstGroup().AddButton( "Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Ok", 510.42f, 370.00f, 100.00f, 50.00f );
			if( _mainWinDoneButton != null )
			{
				_mainWinDoneButton.UseStandardHeight( true );
				_mainWinDoneButton.SetFont( "Main" );
				_mainWinDoneButton.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinDoneButton.SetTextScale( 1.0f, 1.0f );
				_mainWinDoneButton.SetTextAlign( Font.TextAlign.Center );
				
				_mainWinDoneButton.Hide();
			}
			else
			{
				res = false;
			}
			
			// Centred on 320: 255.29+129.42/2 = 320.0.
			_mainWinTutorialButton = w.GetFirstGroup().AddButton( "Tutorial", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Tutorial", 255.29f, 370.00f, 129.42f, 50.00f );
			if( _mainWinTutorialButton != null )
			{
				_mainWinTutorialButton.UseStandardHeight( true );
				_mainWinTutorialButton.SetFont( "Main" );
				_mainWinTutorialButton.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinTutorialButton.SetTextScale( 1.0f, 1.0f );
				_mainWinTutorialButton.SetTextAlign( Font.TextAlign.Center );
				
				_mainWinTutorialButton.Hide();
			}
			else
			{
				res = false;
			}
				
			if( !res )
			{
				Log.Error( "Could not add button(s) to window" );
				
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Tablet portrait window: y=35 and height 445, so its bottom is at 480. It has the same
		/// title bar and tokens as the phone layouts.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadPortrait( Collection c )
		{
			_mainWinWindow = null;
			
			Window.CreateInfo windowci = new Window.CreateInfo();
			windowci.Type = Window.WindowType.Normal;
			windowci.X = 00.00f;
			windowci.Y = 35.00f;
			windowci.W = 640.00f;
			windowci.H = 445.00f;
			windowci.Moveable = Window.MoveableType.NotMoveable;
			windowci.HasHideButton = true;
			windowci.HasExtraButton = true;
			windowci.HasTitleBar = true;
			windowci.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			windowci.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			windowci.ExtraTexbutId = "MWIN_TEXBUT_DEFAULT";
			windowci.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
			windowci.TitleFontId = "Main";
			windowci.TitleStr = "Title";
			windowci.HideButtonStr = "Back";
			windowci.ExtraButtonStr = "Tutorial";
			windowci.TitleLangToken = null;
			windowci.HideButtonLangToken = "Common_ButtonGoBack";
			windowci.ExtraButtonLangToken = "Help_Tutorial";
			
			c.SetScreenLayout( Program.Layout.TabletPortrait );
			
			_mainWinWindow = c.AddWindow( "MainWin", windowci );
			if( _mainWinWindow == null )
			{
				Log.Error( "Could not add window" );

				return null;
			}
			
			_mainWinWindow.SetTitleTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
			_mainWinWindow.SetTitleTextScale( 1.0f, 1.0f );
			_mainWinWindow.SetTitleTextAlign( Font.TextAlign.Center );
			
			_mainWinWindow.SetExtraSize( 0.0f, 0.0f );
			
			if( !AddMainWinWindowButtonsToWindowIPadPortrait( _mainWinWindow ) )
			{
				Log.Error( "Could not add buttons to window" );
			}
			
			_mainWinWindow.SetController( this);
			
			return _mainWinWindow;
		}
	
		/// <summary>
		/// Tablet portrait builds the background, title, script background, script, done and
		/// tutorial, but no glossary buttons. Bg, title, done and tutorial are hidden, so only the
		/// black panel and the script show. The glossary fields are not reset here.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadPortrait( Window w )
		{
			_mainWinBgText =
			_mainWinTitleText =
			_mainWinScriptBgText = null;
			_mainWinScriptScript = null;
			_mainWinDoneButton =
			_mainWinTutorialButton = null;
			
			if( w == null )
			{
				Log.Error( "No window" );
				
				return false;
			}

			bool res = true;
		
			// Bg is small here (60.43x35) and uses a larger 1.8x2.3 text scale before being
			// hidden.
			_mainWinBgText = w.GetFirstGroup().AddButton( "Bg", Button.ButtonType.Text, "Back1", "", 289.79f, 205.00f, 060.43f, 35.00f );
			if( _mainWinBgText != null )
			{
				_mainWinBgText.SetFont( "Main" );
				_mainWinBgText.SetTextColour( 1.00f, 1.00f, 1.00f, 1.00f );
				_mainWinBgText.SetTextScale( 1.8f, 2.3f );
				_mainWinBgText.SetTextAlign( Font.TextAlign.Center );
				
				_mainWinBgText.Hide();
			}
			else
			{
				res = false;
			}

			_mainWinTitleText = w.GetFirstGroup().AddButton( "Title", Button.ButtonType.Text, "Back1", "Title", 29.57f, 00.00f, 60.43f, 29.73f );
			if( _mainWinTitleText != null )
			{
				_mainWinTitleText.SetFont( "Main" );
				_mainWinTitleText.SetTextColour( 1.00f, 1.00f, 1.00f, 0.75f );
				_mainWinTitleText.SetTextScale( 1.3f, 1.42f );
				_mainWinTitleText.SetTextAlign( Font.TextAlign.Center );
				
				_mainWinTitleText.Hide();
			}
			else
			{
				res = false;
			}

			// ScriptBg and Script share one rectangle: x 31.08 to 608.93, which leaves about 31
			// units on each side, and y 12.5 to 432.5.
			_mainWinScriptBgText = w.GetFirstGroup().AddButton( "ScriptBg", Button.ButtonType.Text, "Black", "", 31.08f, 12.50f, 577.85f, 420.00f );
			if( _mainWinScriptBgText != null )
			{
				_mainWinScriptBgText.SetFont( "Main" );
				_mainWinScriptBgText.SetTextColour( 1.00f, 1.00f, 1.00f, 0.70f );
				_mainWinScriptBgText.SetTextScale( 1.0f, 1.0f );
				_mainWinScriptBgText.SetTextAlign( Font.TextAlign.Left );
			}
			else
			{
				res = false;
			}

			// The script uses MWIN_TEXBUT_NONE on top of the same rectangle as the Black ScriptBg.
			_mainWinScriptScript = w.GetFirstGroup().AddScriptButton( "Script", "MWIN_TEXBUT_NONE", 31.08f, 12.50f, 577.85f, 420.00f );
			if( _mainWinScriptScript != null )
			{
				_mainWinScriptScript.SetFont( "Main" );
				_mainWinScriptScript.SetTextColour( 1.00f, 1.00f, 1.00f, 0.70f );
				_mainWinScriptScript.SetTextScale( 1.0f, 1.0f );
				_mainWinScriptScript.SetTextAlign( Font.TextAlign.Left );
			}
			else
			{
				res = false;
			}
			
			// Done and tutorial use the same x positions and widths as in phone portrait, so
			// tutorial is again centred on 320; both are 30.4 high at y=405.
			_mainWinDoneButton = w.GetFirstGroup().AddButton( "Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Ok", 469.65f, 405.00f, 139.77f, 30.40f );
			if( _mainWinDoneButton != null )
			{
				_mainWinDoneButton.SetFont( "Main" );
				_mainWinDoneButton.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinDoneButton.SetTextScale( 1.0f, 1.0f );
				_mainWinDoneButton.SetTextAlign( Font.TextAlign.Center );
				
				_mainWinDoneButton.Hide();
			}
			else
			{
				res = false;
			}
			
			_mainWinTutorialButton = w.GetFirstGroup().AddButton( "Tutorial", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Tutorial", 238.84f, 405.00f, 162.33f, 30.40f );
			if( _mainWinTutorialButton != null )
			{
				_mainWinTutorialButton.SetFont( "Main" );
				_mainWinTutorialButton.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinTutorialButton.SetTextScale( 1.0f, 1.0f );
				_mainWinTutorialButton.SetTextAlign( Font.TextAlign.Center );
				
				_mainWinTutorialButton.Hide();
			}
			else
			{
				res = false;
			}
				
			if( !res )
			{
				Log.Error( "Could not add button(s) to window" );
				
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// Tablet landscape window: y=40 and height 440, so its bottom is at 480.
		/// </summary>
		public Window AddMainWinWindowToCollectionIPadLandscape( Collection c )
		{
			_mainWinWindow = null;
			
			Window.CreateInfo windowci = new Window.CreateInfo();
			windowci.Type = Window.WindowType.Normal;
			windowci.X = 0.0f;
			windowci.Y = 40.00f;
			windowci.W = 640.00f;
			windowci.H = 440.00f;
			windowci.Moveable = Window.MoveableType.NotMoveable;
			windowci.HasHideButton = true;
			windowci.HasExtraButton = true;
			windowci.HasTitleBar = true;
			windowci.TitleTexbutId = "MWIN_TEXBUT_DEFAULT";
			windowci.HideTexbutId = "MWIN_TEXBUT_DEFAULT";
			windowci.ExtraTexbutId = "MWIN_TEXBUT_DEFAULT";
			windowci.BackTexbutId = "MWIN_TEXBUT_DEFAULT";
			windowci.TitleFontId = "Main";
			windowci.TitleStr = "Title";
			windowci.HideButtonStr = "Back";
			windowci.ExtraButtonStr = "Tutorial";
			windowci.TitleLangToken = null;
			windowci.HideButtonLangToken = "Common_ButtonGoBack";
			windowci.ExtraButtonLangToken = "Help_Tutorial";
			
			c.SetScreenLayout( Program.Layout.TabletLandscape );
			
			_mainWinWindow = c.AddWindow( "MainWin", windowci );
			if( _mainWinWindow == null )
			{
				Log.Error( "Could not add window" );

				return null;
			}
			
			_mainWinWindow.SetTitleTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
			_mainWinWindow.SetTitleTextScale( 1.0f, 1.0f );
			_mainWinWindow.SetTitleTextAlign( Font.TextAlign.Center );
			
			_mainWinWindow.SetExtraSize( 0.0f, 0.0f );
			
			if( !AddMainWinWindowButtonsToWindowIPadLandscape( _mainWinWindow ) )
			{
				Log.Error( "Could not add buttons to window" );
			}
			
			_mainWinWindow.SetController( this);
			
			return _mainWinWindow;
		}
	
		/// <summary>
		/// Same widgets and hiding as tablet portrait, with landscape positions; only Bg calls
		/// UseStandardHeight(true) here.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadLandscape( Window w )
		{
			_mainWinBgText =
			_mainWinTitleText =
			_mainWinScriptBgText = null;
			_mainWinScriptScript = null;
			_mainWinDoneButton =
			_mainWinTutorialButton = null;
			
			if( w == null )
			{
				Log.Error( "No window" );
				
				return false;
			}

			bool res = true;
		
			_mainWinBgText = w.GetFirstGroup().AddButton( "Bg", Button.ButtonType.Text, "Back1", "", 10.00f, 05.00f, 045.43f, 35.00f );
			if( _mainWinBgText != null )
			{
				_mainWinBgText.UseStandardHeight( true );
				_mainWinBgText.SetFont( "Main" );
				_mainWinBgText.SetTextColour( 1.00f, 1.00f, 1.00f, 1.00f );
				_mainWinBgText.SetTextScale( 1.8f, 2.3f );
				_mainWinBgText.SetTextAlign( Font.TextAlign.Center );
				
				_mainWinBgText.Hide();
			}
			else
			{
				res = false;
			}

			_mainWinTitleText = w.GetFirstGroup().AddButton( "Title", Button.ButtonType.Text, "Back1", "Title", 29.57f, 05.00f, 095.43f, 50.00f );
			if( _mainWinTitleText != null )
			{
				_mainWinTitleText.SetFont( "Main" );
				_mainWinTitleText.SetTextColour( 1.00f, 1.00f, 1.00f, 0.75f );
				_mainWinTitleText.SetTextScale( 1.3f, 1.42f );
				_mainWinTitleText.SetTextAlign( Font.TextAlign.Center );
				
				_mainWinTitleText.Hide();
			}
			else
			{
				res = false;
			}

			// Shared ScriptBg/Script rectangle: y 17.5 to 422.5 and x 31.08 to 608.93.
			_mainWinScriptBgText = w.GetFirstGroup().AddButton( "ScriptBg", Button.ButtonType.Text, "Black", "", 31.08f, 17.50f, 577.85f, 405.00f );
			if( _mainWinScriptBgText != null )
			{
				_mainWinScriptBgText.SetFont( "Main" );
				_mainWinScriptBgText.SetTextColour( 1.00f, 1.00f, 1.00f, 0.70f );
				_mainWinScriptBgText.SetTextScale( 1.0f, 1.0f );
				_mainWinScriptBgText.SetTextAlign( Font.TextAlign.Left );
			}
			else
			{
				res = false;
			}

			_mainWinScriptScript = w.GetFirstGroup().AddScriptButton( "Script", "MWIN_TEXBUT_NONE", 31.08f, 17.50f, 577.85f, 405.00f );
			if( _mainWinScriptScript != null )
			{
				_mainWinScriptScript.SetFont( "Main" );
				_mainWinScriptScript.SetTextColour( 1.00f, 1.00f, 1.00f, 0.70f );
				_mainWinScriptScript.SetTextScale( 1.0f, 1.0f );
				_mainWinScriptScript.SetTextAlign( Font.TextAlign.Left );
			}
			else
			{
				res = false;
			}
			
			// Done ends at 509.42+100=609.42; the tutorial's centre is 260.29+119.42/2 = 320.0.
			_mainWinDoneButton = w.GetFirstGroup().AddButton( "Done", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Ok", 509.42f, 380.00f, 100.00f, 50.00f );
			if( _mainWinDoneButton != null )
			{
				_mainWinDoneButton.SetFont( "Main" );
				_mainWinDoneButton.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinDoneButton.SetTextScale( 1.0f, 1.0f );
				_mainWinDoneButton.SetTextAlign( Font.TextAlign.Center );
				
				_mainWinDoneButton.Hide();
			}
			else
			{
				res = false;
			}
			
			_mainWinTutorialButton = w.GetFirstGroup().AddButton( "Tutorial", Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Tutorial", 260.29f, 380.00f, 119.42f, 50.00f );
			if( _mainWinTutorialButton != null )
			{
				_mainWinTutorialButton.SetFont( "Main" );
				_mainWinTutorialButton.SetTextColour( 1.00f, 1.00f, 1.00f, 0.7f );
				_mainWinTutorialButton.SetTextScale( 1.0f, 1.0f );
				_mainWinTutorialButton.SetTextAlign( Font.TextAlign.Center );
				
				_mainWinTutorialButton.Hide();
			}
			else
			{
				res = false;
			}
				
			if( !res )
			{
				Log.Error( "Could not add button(s) to window" );
				
				return false;
			}
			
			return true;
		}
	
		/// <summary>
		/// Drops every collection, window and widget reference, while _program and the screens link
		/// are left alone. The phone and tablet builders reset only the fields they create, so this
		/// method and the Normal builder are the places that also clear the glossary buttons.
		/// </summary>
		public override void RemoveVars()
		{
			_collection = null;
		
			_mainWinWindow = null;
			_mainWinBgText =
			_mainWinTitleText =
			_mainWinScriptBgText = null;
			_mainWinScriptScript = null;
			_mainWinGlos1Button =
			_mainWinGlos2Button =
			_mainWinGlos3Button =
			_mainWinGlos4Button =
			_mainWinGlos5Button =
			_mainWinGlos6Button =
			_mainWinGlos7Button =
			_mainWinGlos8Button =
			_mainWinGlos9Button =
			_mainWinGlos10Button =
			_mainWinGlos11Button =
			_mainWinGlos12Button =
			_mainWinGlos13Button =
			_mainWinGlos14Button =
			_mainWinGlos15Button =
			_mainWinGlos16Button = null;
			
			// Tutorial and done are cleared last, completing the full set of widget fields
			// declared above.
			_mainWinTutorialButton =
			_mainWinDoneButton = null;
		}
	}
}

/*
 * Builds the About screen's GUI for one of five screen layouts and keeps a reference to every
 * widget it creates. Construction clears those references and, when a Screens object is given,
 * binds the controller to it and to its main window's program; AddToScreens also registers the
 * controller under a screen id. CreateCollection adds an "About" collection to the desktop, and
 * AddCollectionToDesktop picks a window builder from the main window's current layout, with the
 * Normal builder for any other layout. Each window builder creates the single "MainWin" window,
 * and its matching button builder fills the window's first group with the same seventeen widgets
 * at layout-specific positions, storing each in a shared field. The starting, tick, render and
 * button callbacks take no action here.
 */
using System;
using Engine;
using Engine.GUI;
using static Engine.Font;

namespace Solitaire.GUI
{
	/// <summary>
	/// Screen controller whose widget fields are shared by all five layout builders. Each builder
	/// overwrites the same _mainWin* fields, so after a rebuild they refer only to the widgets of
	/// whichever layout was built last.
	/// </summary>
	public class AboutCollectionController : CollectionController
	{
		/// <summary>
		/// Program taken from the bound main window, either by SetScreensVar or by the
		/// constructors' closing check; RemoveVars does not clear it.
		/// </summary>
		public Engine.Program _program;
		/// <summary>
		/// The About collection set by AddCollectionToDesktop. It is null until that method gets a
		/// collection from the desktop, and null again after RemoveVars.
		/// </summary>
		public Engine.GUI.Collection _collection;
		/// <summary>
		/// The one window named MainWin. Every window builder nulls it before calling AddWindow, so
		/// a failed AddWindow leaves null here rather than a window from an earlier build.
		/// </summary>
		public Engine.GUI.Window _mainWinWindow;
		public Engine.GUI.Button _mainWinFrame1Text;
		public Engine.GUI.Button _mainWinTitleText;
		public Engine.GUI.Button _mainWinVersionText;
		public Engine.GUI.Button _mainWinCopyrightText;
		public Engine.GUI.Button _mainWinBoxExtraText;
		public Engine.GUI.Button _mainWinExtra1Text;
		public Engine.GUI.Button _mainWinExtra2Text;
		/// <summary>
		/// SendUser and GetUser get no language token in any layout, unlike WhatsNew, HomePage,
		/// Log, Forums and ExtraAction.
		/// </summary>
		public Engine.GUI.Button _mainWinSendUserButton;
		public Engine.GUI.Button _mainWinGetUserButton;
		public Engine.GUI.Button _mainWinWhatsNewButton;
		public Engine.GUI.Button _mainWinHomePageButton;
		public Engine.GUI.Button _mainWinLogButton;
		public Engine.GUI.Button _mainWinForumsButton;
		/// <summary>
		/// Hidden straight after creation in the Normal and both tablet layouts; left visible only
		/// in the two phone layouts.
		/// </summary>
		public Engine.GUI.Button _mainWinPlayPhoneButton;
		public Engine.GUI.Button _mainWinExtraActionButton;
		/// <summary>
		/// Empty-text Back2 panel behind the details script button. In every layout it ends above
		/// the extra box: for example 75.97 + 211.89 = 287.86, below the Normal box's top at 300.
		/// </summary>
		public Engine.GUI.Button _mainWinDetailsBackText;
		/// <summary>
		/// Script button shown over DetailsBack. In Normal it is inset by 2 units on each side; in
		/// the other four layouts both widgets share one rectangle.
		/// </summary>
		public Engine.GUI.ScriptButton _mainWinDetailsScript;
		
		/// <summary>
		/// Builds the controller with a main window and screens passed to the base. _program starts
		/// null and is filled only if a main window is known by the end, either from screens or
		/// already present in _mwin.
		/// </summary>
		public AboutCollectionController( Engine.GUI.MWin mwin, Engine.GUI.Screens screens ) : base( mwin, screens )
		{
			_program = null;
			// RemoveVars is the override at the end of this class; calling it here starts the
			// controller with the collection, window and all widget fields null.
			this.RemoveVars();
			// With null screens the binding step is skipped entirely, so neither the assertion in
			// SetScreensVar nor SetScreens runs.
			if( screens != null )
			{
				this.SetScreensVar( screens );
			}
			// After SetScreensVar this assigns the same program again. It matters when screens was
			// null but _mwin is already non-null, which is then the only source for _program.
			if( _mwin != null )
			{
				_program = _mwin._program;
			}
		}
		
		/// <summary>
		/// Same sequence as the constructor above, except that no main window is passed to the
		/// base.
		/// </summary>
		public AboutCollectionController( Engine.GUI.Screens screens ) : base( screens )
		{
			_program = null;
			this.RemoveVars();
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
		/// Binds the controller to screens and takes the main window and program from it. Both
		/// constructors and AddToScreens go through here, so the three fields are always set
		/// together.
		/// </summary>
		public void SetScreensVar( Engine.GUI.Screens screens )
		{
			// Precondition: screens and its main window must both be non-null, because the lines
			// after the assertion dereference both.
			Log.Assert( ( screens != null ) && ( screens.GetMWin() != null ), "" );
			// SetScreens runs first, then _mwin and _program are read from the same screens
			// object, so they agree with the screens just set.
			this.SetScreens( screens );
			_mwin = screens.GetMWin();
			_program = _mwin._program;
		}
		
		/// <summary>
		/// Binds to screens, then registers this controller under screenId. It returns AddScreen's
		/// result unchanged; a false result still leaves the binding from SetScreensVar in place.
		/// </summary>
		public bool AddToScreens( Engine.GUI.Screens screens, Engine.FourCharId screenId )
		{
			Log.Assert( screens != null, "" );
			this.SetScreensVar( screens );
			return screens.AddScreen( screenId, this );
		}
		
		/// <summary>
		/// The About screen does nothing on start, per tick or per render stage; all three
		/// callbacks are empty.
		/// </summary>
		public override void StartingCB( object extraData )
		{
		}
		
		public override void TickCB()
		{
		}
		
		public override void RenderCB( Engine.GUI.RenderStage renderStage )
		{
		}
		
		/// <summary>
		/// Returns false for every button and every callback info, so none of the push buttons
		/// built below triggers an action in this controller.
		/// </summary>
		public override bool ButtonsCallback( Engine.GUI.Button b, Engine.GUI.Button.CallbackInfo ci )
		{
			return false;
		}
		
		/// <summary>
		/// Entry point for building the screen. It rejects a null window, then builds on that
		/// window's desktop. Only a missing window, desktop or collection gives false; window and
		/// button failures further down are logged but still count as success.
		/// </summary>
		public override bool CreateCollection( Engine.GUI.MWin mwinp )
		{
			if( mwinp == null ) { Log.Error( "No mwinp" ); return false; }
			if( this.AddCollectionToDesktop( mwinp, mwinp.GetDesktop() ) == null )
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Creates the About collection on desktop, or on mwinp's own desktop when desktop is null,
		/// and fills it for mwinp's layout. Returns the collection, or null if mwinp, the desktop
		/// or the collection is missing; _collection always ends equal to the return value.
		/// </summary>
		public Engine.GUI.Collection AddCollectionToDesktop( Engine.GUI.MWin mwinp, Engine.GUI.Desktop desktop )
		{
			// Cleared before any check so that each early null return leaves _collection null
			// instead of a collection from an earlier call.
			_collection = null;
			if( mwinp == null ) { Log.Error( "No mwinp" ); return null; }
			Engine.GUI.Desktop desktopp = ( desktop != null ) ? desktop : mwinp.GetDesktop();
			if( desktopp == null ) { Log.Error( "Could not get default desktop" ); return null; }
			Engine.GUI.Collection c = desktopp.AddCollection( "About" );
			if( c != null )
			{
				bool addedCols = false;
				// Initial layout tag taken from the main window. Each window builder sets the tag
				// again, and the Normal builder replaces it with Desktop.
				c.SetScreenLayout( mwinp.GetScreenLayout() );
				// The five checks compare one layout value, so at most one of them runs a builder.
				// For example, PhoneLandscape runs only the phone-landscape builder, which places
				// the window at y 55 with height 425.
				if( mwinp.GetScreenLayout() == Engine.Program.Layout.Normal )
				{
					AddMainWinWindowToCollectionNormal( c );
					addedCols = true;
				}
				if( mwinp.GetScreenLayout() == Engine.Program.Layout.PhonePortrait )
				{
					AddMainWinWindowToCollectionIPhonePortrait( c );
					addedCols = true;
				}
				if( mwinp.GetScreenLayout() == Engine.Program.Layout.PhoneLandscape )
				{
					AddMainWinWindowToCollectionIPhoneLandscape( c );
					addedCols = true;
				}
				if( mwinp.GetScreenLayout() == Engine.Program.Layout.TabletPortrait )
				{
					AddMainWinWindowToCollectionIPadPortrait( c );
					addedCols = true;
				}
				if( mwinp.GetScreenLayout() == Engine.Program.Layout.TabletLandscape )
				{
					AddMainWinWindowToCollectionIPadLandscape( c );
					addedCols = true;
				}
				if( !addedCols )
				{
					if( mwinp.GetScreenLayout() == Engine.Program.Layout.TabletPortrait )
					{
						AddMainWinWindowToCollectionIPhonePortrait( c );
						addedCols = true;
					}
				}
				if( !addedCols )
				{
					if( mwinp.GetScreenLayout() == Engine.Program.Layout.TabletLandscape )
					{
						AddMainWinWindowToCollectionIPhoneLandscape( c );
						addedCols = true;
					}
				}
				// A layout value other than the five compared above, such as Desktop, is given the
				// Normal builder.
				if( !addedCols )
				{
					AddMainWinWindowToCollectionNormal( c );
				}
			}
			else
			{
				Log.Error( "Could not create collection 'About'" );
				return null;
			}
			// Reached even when the window or some of its widgets failed, because the window
			// builders' results are not checked. The collection is then stored and returned with a
			// missing or partly filled window.
			_collection = c;
			return c;
		}
		
		/// <summary>
		/// Refills an existing window with the widgets for layout, using the same dispatch and
		/// Normal fallback as AddCollectionToDesktop. The button builders' results are ignored, so
		/// this returns false only for a null w and true otherwise, even if some widgets could not
		/// be added.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowForLayout( Engine.Program.Layout layout, Engine.GUI.Window w )
		{
			if( w == null )
			{
				Log.ErrorDoesNotExist( null );
				return false;
			}
			bool added = false;
			if( layout == Engine.Program.Layout.Normal )
			{
				this.AddMainWinWindowButtonsToWindowNormal( w );
				added = true;
			}
			if( layout == Engine.Program.Layout.PhonePortrait )
			{
				this.AddMainWinWindowButtonsToWindowIPhonePortrait( w );
				added = true;
			}
			if( layout == Engine.Program.Layout.PhoneLandscape )
			{
				this.AddMainWinWindowButtonsToWindowIPhoneLandscape( w );
				added = true;
			}
			if( layout == Engine.Program.Layout.TabletPortrait )
			{
				this.AddMainWinWindowButtonsToWindowIPadPortrait( w );
				added = true;
			}
			if( layout == Engine.Program.Layout.TabletLandscape )
			{
				this.AddMainWinWindowButtonsToWindowIPadLandscape( w );
				added = true;
			}
			if( !added )
			{
				if( layout == Engine.Program.Layout.TabletPortrait )
				{
					this.AddMainWinWindowButtonsToWindowIPhonePortrait( w );
					added = true;
				}
			}
			if( !added )
			{
				if( layout == Engine.Program.Layout.TabletLandscape )
				{
					this.AddMainWinWindowButtonsToWindowIPhoneLandscape( w );
					added = true;
				}
			}
			if( !added )
			{
				this.AddMainWinWindowButtonsToWindowNormal( w );
				added = true;
			}
			return added;
		}

		/// <summary>
		/// Builds the Normal layout's MainWin window into c. The window is 640 wide and 450 high at
		/// y 30, so it ends at y 480, the same bottom edge as the other four layouts (50+430,
		/// 55+425, 35+445, 40+440). Unlike them, it tags the collection Desktop and uses
		/// MWIN_TEXBUT_NONE as its back texture-button id.
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionNormal( Engine.GUI.Collection c )
		{
			// Nulled first so that a failed AddWindow leaves the field null rather than pointing
			// at a window from a previous build.
			_mainWinWindow = null;
			// The window has a title bar and a hide button, each with a literal string and a
			// language token. The extra button is switched off, so its texture id, string and
			// token are all null.
			Engine.GUI.Window.CreateInfo ci = new Engine.GUI.Window.CreateInfo() {
				Type = Engine.GUI.Window.WindowType.Normal,
				X = 0,
				Y = 30,
				W = 640,
				H = 450,
				Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
				HasHideButton = true,
				HasExtraButton = false,
				HasTitleBar = true,
				TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
				HideTexbutId = "MWIN_TEXBUT_DEFAULT",
				ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_NONE",
				TitleFontId = "Main",
				TitleStr = "About",
				HideButtonStr = "Back",
				ExtraButtonStr = null,
				TitleLangToken = "About_Title",
				HideButtonLangToken = "Common_ButtonGoBack",
				ExtraButtonLangToken = null
			};
			// Tags the collection Desktop, replacing the tag that AddCollectionToDesktop had just
			// copied from the main window.
			c.SetScreenLayout( Engine.Program.Layout.Desktop );
			_mainWinWindow = c.AddWindow( "MainWin", ci );
			if( _mainWinWindow == null )
			{
				Log.Error( "Could not add window" );
				return null;
			}
			// Title text is white at alpha 0.7, centred and at unit scale. The same title styling
			// and SetExtraSize(0, 0) appear in all five window builders.
			_mainWinWindow.SetTitleTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
			_mainWinWindow.SetTitleTextScale( 1.0f, 1.0f );
			_mainWinWindow.SetTitleTextAlign( TextAlign.Center );
			_mainWinWindow.SetExtraSize( 0, 0 );
			// A button failure is only logged here. The window is still attached to this
			// controller and returned, holding whichever widgets were created.
			if( !AddMainWinWindowButtonsToWindowNormal( _mainWinWindow ) )
			{
				Log.Error( "Could not add buttons to window" );
			}
			// The controller is attached only after the buttons exist. Every window builder uses
			// this order.
			_mainWinWindow.SetController( this );
			return _mainWinWindow;
		}
		
		/// <summary>
		/// Creates the seventeen About widgets in the window's first group at Normal-layout
		/// positions and stores each one in its field. Returns false if w is null or if any widget
		/// failed. It does not stop at a failure, so the remaining widgets are still created.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowNormal( Engine.GUI.Window w )
		{
			// All seventeen fields are cleared before the null check. Even a null window therefore
			// leaves no references to widgets of a layout built earlier.
			_mainWinFrame1Text = null;
			_mainWinTitleText = null;
			_mainWinVersionText = null;
			_mainWinCopyrightText = null;
			_mainWinBoxExtraText = null;
			_mainWinExtra1Text = null;
			_mainWinExtra2Text = null;
			_mainWinSendUserButton = null;
			_mainWinGetUserButton = null;
			_mainWinWhatsNewButton = null;
			_mainWinHomePageButton = null;
			_mainWinLogButton = null;
			_mainWinForumsButton = null;
			_mainWinPlayPhoneButton = null;
			_mainWinExtraActionButton = null;
			_mainWinDetailsBackText = null;
			_mainWinDetailsScript = null;
			if( w == null ) { Log.Error( "No window" ); return false; }
			// res becomes false when any AddButton or AddScriptButton call returns null; one error
			// message at the end covers all such failures.
			bool res = true;
			_mainWinFrame1Text = w.GetFirstGroup().AddButton( "Frame1", Engine.GUI.Button.ButtonType.Text, "Back1", "", 160, 5, 320, 392.1f );
			if( _mainWinFrame1Text != null )
			{
				_mainWinFrame1Text.SetFont( "Main" );
				_mainWinFrame1Text.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinFrame1Text.SetTextScale( 1.0f, 1.0f );
				_mainWinFrame1Text.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Title centred the same way (165 + 310/2 = 320) at 1.6 by 1.74 scale, the largest
			// text scale in this class and the same in every layout. It gets a slightly higher
			// text alpha, 0.8, than the 0.7 used elsewhere, and no language token.
			_mainWinTitleText = w.GetFirstGroup().AddButton( "Title", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "SOLITAIRE 3D", 165, 10, 310, 25 );
			if( _mainWinTitleText != null )
			{
				_mainWinTitleText.SetFont( "Main" );
				_mainWinTitleText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.8f );
				_mainWinTitleText.SetTextScale( 1.6f, 1.74f );
				_mainWinTitleText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Version label at 0.9 scale, centred at 231.25 + 177.5/2 = 320. Its literal text is
			// paired with the Startup_Version language token.
			_mainWinVersionText = w.GetFirstGroup().AddButton( "Version", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Version", 231.25f, 45, 177.5f, 17 );
			if( _mainWinVersionText != null )
			{
				_mainWinVersionText.SetFont( "Main" );
				_mainWinVersionText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinVersionText.SetTextScale( 0.9f, 0.9f );
				_mainWinVersionText.SetTextAlign( TextAlign.Center );
				_mainWinVersionText.SetTextLanguageToken( "Startup_Version" );
			}
			else
			{
				res = false;
			}
			_mainWinCopyrightText = w.GetFirstGroup().AddButton( "Copyright", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "(c) 2021 PixelDeck.example", 177.5f, 375, 285, 15 );
			if( _mainWinCopyrightText != null )
			{
				_mainWinCopyrightText.SetFont( "Main" );
				_mainWinCopyrightText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinCopyrightText.SetTextScale( 0.9f, 0.9f );
				_mainWinCopyrightText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Empty-text Back2 panel spanning x 177.5 to 462.5 and y 300 to 360. Extra1, Extra2
			// and the ExtraAction button are all placed inside it.
			_mainWinBoxExtraText = w.GetFirstGroup().AddButton( "BoxExtra", Engine.GUI.Button.ButtonType.Text, "Back2", "", 177.5f, 300, 285, 60 );
			if( _mainWinBoxExtraText != null )
			{
				_mainWinBoxExtraText.SetFont( "Main" );
				_mainWinBoxExtraText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinBoxExtraText.SetTextScale( 1.0f, 1.0f );
				_mainWinBoxExtraText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Heading at the top of the extra box, centred at 233.75 + 172.5/2 = 320. After its
			// text colour it also gets an overall colour through SetColour; in every layout Extra1
			// gets this call, and Version gets it only in tablet landscape.
			_mainWinExtra1Text = w.GetFirstGroup().AddButton( "Extra1", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "extra info", 233.75f, 310, 172.5f, 18 );
			if( _mainWinExtra1Text != null )
			{
				_mainWinExtra1Text.SetFont( "Main" );
				_mainWinExtra1Text.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinExtra1Text.SetTextScale( 0.9f, 0.9f );
				_mainWinExtra1Text.SetTextAlign( TextAlign.Center );
				_mainWinExtra1Text.SetTextLanguageToken( "About_Extra1" );
				_mainWinExtra1Text.SetColour( 1.0f, 1.0f, 1.0f, 0.546521f );
			}
			else
			{
				res = false;
			}
			// Second line inside the extra box, from y 330 to 355, 5 units above the box's lower
			// edge at 360.
			_mainWinExtra2Text = w.GetFirstGroup().AddButton( "Extra2", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Extra Info Details", 233.75f, 330, 172.5f, 25 );
			if( _mainWinExtra2Text != null )
			{
				_mainWinExtra2Text.SetFont( "Main" );
				_mainWinExtra2Text.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinExtra2Text.SetTextScale( 1.0f, 1.0f );
				_mainWinExtra2Text.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// SendUser, GetUser and PlayPhone form a column from x 580 to 635, leaving a 5-unit
			// margin to the 640 edge. The buttons are 25 high and start 30 apart (y 5, 35, 65),
			// leaving 5-unit gaps.
			_mainWinSendUserButton = w.GetFirstGroup().AddButton( "SendUser", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Send User", 580, 5, 55, 25 );
			if( _mainWinSendUserButton != null )
			{
				_mainWinSendUserButton.SetFont( "Main" );
				_mainWinSendUserButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinSendUserButton.SetTextScale( 0.75f, 0.9f );
				_mainWinSendUserButton.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			_mainWinGetUserButton = w.GetFirstGroup().AddButton( "GetUser", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Get User", 580, 35, 55, 25 );
			if( _mainWinGetUserButton != null )
			{
				_mainWinGetUserButton.SetFont( "Main" );
				_mainWinGetUserButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinGetUserButton.SetTextScale( 0.75f, 0.9f );
				_mainWinGetUserButton.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Bottom row of four 90-wide buttons at y 415, 10 apart: WhatsNew at 125, HomePage at
			// 225, Forums at 325 and Log at 425. The row spans 125 to 515 and is centred on 320.
			// Log is created before Forums, so creation order differs from left-to-right order.
			_mainWinWhatsNewButton = w.GetFirstGroup().AddButton( "WhatsNew", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "What's New?", 125, 415, 90, 25 );
			if( _mainWinWhatsNewButton != null )
			{
				_mainWinWhatsNewButton.SetFont( "Main" );
				_mainWinWhatsNewButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinWhatsNewButton.SetTextScale( 1.0f, 1.0f );
				_mainWinWhatsNewButton.SetTextAlign( TextAlign.Center );
				_mainWinWhatsNewButton.SetTextLanguageToken( "About_WhatsNew" );
			}
			else
			{
				res = false;
			}
			_mainWinHomePageButton = w.GetFirstGroup().AddButton( "HomePage", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Home Page", 225, 415, 90, 25 );
			if( _mainWinHomePageButton != null )
			{
				_mainWinHomePageButton.SetFont( "Main" );
				_mainWinHomePageButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinHomePageButton.SetTextScale( 1.0f, 1.0f );
				_mainWinHomePageButton.SetTextAlign( TextAlign.Center );
				_mainWinHomePageButton.SetTextLanguageToken( "Startup_HomePage" );
			}
			else
			{
				res = false;
			}
			_mainWinLogButton = w.GetFirstGroup().AddButton( "Log", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Logs", 425, 415, 90, 25 );
			if( _mainWinLogButton != null )
			{
				_mainWinLogButton.SetFont( "Main" );
				_mainWinLogButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinLogButton.SetTextScale( 1.0f, 1.0f );
				_mainWinLogButton.SetTextAlign( TextAlign.Center );
				_mainWinLogButton.SetTextLanguageToken( "About_Log" );
			}
			else
			{
				res = false;
			}
			_mainWinForumsButton = w.GetFirstGroup().AddButton( "Forums", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Forums", 325, 415, 90, 25 );
			if( _mainWinForumsButton != null )
			{
				_mainWinForumsButton.SetFont( "Main" );
				_mainWinForumsButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinForumsButton.SetTextScale( 1.0f, 1.0f );
				_mainWinForumsButton.SetTextAlign( TextAlign.Center );
				_mainWinForumsButton.SetTextLanguageToken( "About_Forums" );
			}
			else
			{
				res = false;
			}
			// PlayPhone is hidden right after creation in this layout, but the field still holds
			// the widget.
			_mainWinPlayPhoneButton = w.GetFirstGroup().AddButton( "PlayPhone", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "PlayPhone", 580, 65, 55, 25 );
			if( _mainWinPlayPhoneButton != null )
			{
				_mainWinPlayPhoneButton.SetFont( "Main" );
				_mainWinPlayPhoneButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinPlayPhoneButton.SetTextScale( 0.75f, 0.9f );
				_mainWinPlayPhoneButton.SetTextAlign( TextAlign.Center );
				_mainWinPlayPhoneButton.Hide();
			}
			else
			{
				res = false;
			}
			// Sits at the right end of the extra box (x 408 to 458, inside 177.5 to 462.5). In
			// this layout it is the only widget that calls UseStandardHeight.
			_mainWinExtraActionButton = w.GetFirstGroup().AddButton( "ExtraAction", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Info.", 408, 310, 50, 20 );
			if( _mainWinExtraActionButton != null )
			{
				_mainWinExtraActionButton.UseStandardHeight( true );
				_mainWinExtraActionButton.SetFont( "Main" );
				_mainWinExtraActionButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinExtraActionButton.SetTextScale( 1.0f, 1.0f );
				_mainWinExtraActionButton.SetTextAlign( TextAlign.Center );
				_mainWinExtraActionButton.SetTextLanguageToken( "Common_InfoShort" );
			}
			else
			{
				res = false;
			}
			// Added before the script button whose rectangle lies inside it.
			_mainWinDetailsBackText = w.GetFirstGroup().AddButton( "DetailsBack", Engine.GUI.Button.ButtonType.Text, "Back2", "", 177.5f, 75.97f, 285, 211.89f );
			if( _mainWinDetailsBackText != null )
			{
				_mainWinDetailsBackText.SetFont( "Main" );
				_mainWinDetailsBackText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinDetailsBackText.SetTextScale( 1.0f, 1.0f );
				_mainWinDetailsBackText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Script button with the Black texture id, inset by 2 units on each side of
			// DetailsBack: 177.5 + 2 = 179.5, 75.97 + 2 = 77.97, 285 − 4 = 281 and 211.89 − 4 =
			// 207.89.
			_mainWinDetailsScript = w.GetFirstGroup().AddScriptButton( "Details", "Black", 179.5f, 77.97f, 281, 207.89f );
			if( _mainWinDetailsScript != null )
			{
				_mainWinDetailsScript.SetFont( "Main" );
				_mainWinDetailsScript.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinDetailsScript.SetTextScale( 0.9f, 0.9f );
				_mainWinDetailsScript.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			if( !res ) { Log.Error( "Could not add button(s) to window" ); return false; }
			return true;
		}

		/// <summary>
		/// Phone-portrait window at y 50, 430 high, so it also ends at 480. It tags the collection
		/// PhonePortrait and uses MWIN_TEXBUT_DEFAULT as its back texture-button id.
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionIPhonePortrait( Engine.GUI.Collection c )
		{
			_mainWinWindow = null;
			Engine.GUI.Window.CreateInfo ci = new Engine.GUI.Window.CreateInfo() {
				Type = Engine.GUI.Window.WindowType.Normal,
				X = 0,
				Y = 50,
				W = 640,
				H = 430,
				Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
				HasHideButton = true,
				HasExtraButton = false,
				HasTitleBar = true,
				TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
				HideTexbutId = "MWIN_TEXBUT_DEFAULT",
				ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_DEFAULT",
				TitleFontId = "Main",
				TitleStr = "About",
				HideButtonStr = "Back",
				ExtraButtonStr = null,
				TitleLangToken = "About_Title",
				HideButtonLangToken = "Common_ButtonGoBack",
				ExtraButtonLangToken = null
			};
			c.SetScreenLayout( Engine.Program.Layout.PhonePortrait );
			_mainWinWindow = c.AddWindow( "MainWin", ci );
			if( _mainWinWindow == null )
			{
				Log.Error( "Could not add window" );
				return null;
			}
			_mainWinWindow.SetTitleTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
			_mainWinWindow.SetTitleTextScale( 1.0f, 1.0f );
			_mainWinWindow.SetTitleTextAlign( TextAlign.Center );
			_mainWinWindow.SetExtraSize( 0, 0 );
			if( !AddMainWinWindowButtonsToWindowIPhonePortrait( _mainWinWindow ) )
			{
				Log.Error( "Could not add buttons to window" );
			}
			_mainWinWindow.SetController( this );
			return _mainWinWindow;
		}

		/// <summary>
		/// Same seventeen widgets for phone portrait, widened to most of the 640 width and with
		/// 45-high bottom buttons. The clear-then-build order and the failure handling are the same
		/// as in the Normal button builder.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhonePortrait( Engine.GUI.Window w )
		{
			_mainWinFrame1Text = null;
			_mainWinTitleText = null;
			_mainWinVersionText = null;
			_mainWinCopyrightText = null;
			_mainWinBoxExtraText = null;
			_mainWinExtra1Text = null;
			_mainWinExtra2Text = null;
			_mainWinSendUserButton = null;
			_mainWinGetUserButton = null;
			_mainWinWhatsNewButton = null;
			_mainWinHomePageButton = null;
			_mainWinLogButton = null;
			_mainWinForumsButton = null;
			_mainWinPlayPhoneButton = null;
			_mainWinExtraActionButton = null;
			_mainWinDetailsBackText = null;
			_mainWinDetailsScript = null;
			if( w == null ) { Log.Error( "No window" ); return false; }
			bool res = true;
			// Frame1 is created small (70 by 35) with opaque white text at 2.2 by 1.5 scale, then
			// hidden at once, so none of that styling shows.
			_mainWinFrame1Text = w.GetFirstGroup().AddButton( "Frame1", Engine.GUI.Button.ButtonType.Text, "Back1", "", 20, 25, 70, 35 );
			if( _mainWinFrame1Text != null )
			{
				_mainWinFrame1Text.SetFont( "Main" );
				_mainWinFrame1Text.SetTextColour( 1.0f, 1.0f, 1.0f, 1.0f );
				_mainWinFrame1Text.SetTextScale( 2.2f, 1.5f );
				_mainWinFrame1Text.SetTextAlign( TextAlign.Center );
				_mainWinFrame1Text.Hide();
			}
			else
			{
				res = false;
			}
			// Title widened to 530 and still centred: 55 + 530/2 = 320.
			_mainWinTitleText = w.GetFirstGroup().AddButton( "Title", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "SOLITAIRE 3D", 55, 10, 530, 35 );
			if( _mainWinTitleText != null )
			{
				_mainWinTitleText.SetFont( "Main" );
				_mainWinTitleText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.8f );
				_mainWinTitleText.SetTextScale( 1.6f, 1.74f );
				_mainWinTitleText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Version centred at 190.01 + 259.99/2 = 320.005, just below the title.
			_mainWinVersionText = w.GetFirstGroup().AddButton( "Version", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Version", 190.01f, 55, 259.99f, 28.91f );
			if( _mainWinVersionText != null )
			{
				_mainWinVersionText.SetFont( "Main" );
				_mainWinVersionText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinVersionText.SetTextScale( 0.9f, 0.9f );
				_mainWinVersionText.SetTextAlign( TextAlign.Center );
				_mainWinVersionText.SetTextLanguageToken( "Startup_Version" );
			}
			else
			{
				res = false;
			}
			_mainWinCopyrightText = w.GetFirstGroup().AddButton( "Copyright", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "(c) 2021 PixelDeck.example", 110.75f, 335, 418.5f, 25 );
			if( _mainWinCopyrightText != null )
			{
				_mainWinCopyrightText.SetFont( "Main" );
				_mainWinCopyrightText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinCopyrightText.SetTextScale( 0.9f, 0.9f );
				_mainWinCopyrightText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Extra box spanning x 25 to 620 and y 190 to 280; Extra1, Extra2 and ExtraAction lie
			// inside it.
			_mainWinBoxExtraText = w.GetFirstGroup().AddButton( "BoxExtra", Engine.GUI.Button.ButtonType.Text, "Back2", "", 25, 190, 595, 90 );
			if( _mainWinBoxExtraText != null )
			{
				_mainWinBoxExtraText.SetFont( "Main" );
				_mainWinBoxExtraText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinBoxExtraText.SetTextScale( 1.0f, 1.0f );
				_mainWinBoxExtraText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Heading centred at 182.5 + 275/2 = 320, with the same SetColour call as in the other
			// layouts but its own alpha value.
			_mainWinExtra1Text = w.GetFirstGroup().AddButton( "Extra1", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "extra info", 182.5f, 195, 275, 18 );
			if( _mainWinExtra1Text != null )
			{
				_mainWinExtra1Text.SetFont( "Main" );
				_mainWinExtra1Text.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinExtra1Text.SetTextScale( 0.9f, 0.9f );
				_mainWinExtra1Text.SetTextAlign( TextAlign.Center );
				_mainWinExtra1Text.SetTextLanguageToken( "About_Extra1" );
				_mainWinExtra1Text.SetColour( 1.0f, 1.0f, 1.0f, 0.5008106f );
			}
			else
			{
				res = false;
			}
			_mainWinExtra2Text = w.GetFirstGroup().AddButton( "Extra2", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Extra Info Details", 30, 245, 585, 25 );
			if( _mainWinExtra2Text != null )
			{
				_mainWinExtra2Text.SetFont( "Main" );
				_mainWinExtra2Text.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinExtra2Text.SetTextScale( 1.0f, 1.0f );
				_mainWinExtra2Text.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Middle row at y 295, below the extra box, with three 140-wide buttons: PlayPhone 100
			// to 240, SendUser 250 to 390 and GetUser 397.5 to 537.5. Unlike Normal, these buttons
			// sit side by side rather than in a column, and PlayPhone stays visible.
			_mainWinSendUserButton = w.GetFirstGroup().AddButton( "SendUser", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Send User", 250, 295, 140, 25 );
			if( _mainWinSendUserButton != null )
			{
				_mainWinSendUserButton.SetFont( "Main" );
				_mainWinSendUserButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinSendUserButton.SetTextScale( 0.75f, 0.9f );
				_mainWinSendUserButton.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			_mainWinGetUserButton = w.GetFirstGroup().AddButton( "GetUser", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Get User", 397.5f, 295, 140, 25 );
			if( _mainWinGetUserButton != null )
			{
				_mainWinGetUserButton.SetFont( "Main" );
				_mainWinGetUserButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinGetUserButton.SetTextScale( 0.75f, 0.9f );
				_mainWinGetUserButton.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Bottom row at y 375, 45 high. From left to right: HomePage 10 to 170, Forums 180 to
			// 325, WhatsNew 340 to 500 and Log 510 to 630. All four call UseStandardHeight in this
			// layout.
			_mainWinWhatsNewButton = w.GetFirstGroup().AddButton( "WhatsNew", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "What's New?", 340, 375, 160, 45 );
			if( _mainWinWhatsNewButton != null )
			{
				_mainWinWhatsNewButton.UseStandardHeight( true );
				_mainWinWhatsNewButton.SetFont( "Main" );
				_mainWinWhatsNewButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinWhatsNewButton.SetTextScale( 0.75f, 0.9f );
				_mainWinWhatsNewButton.SetTextAlign( TextAlign.Center );
				_mainWinWhatsNewButton.SetTextLanguageToken( "About_WhatsNew" );
			}
			else
			{
				res = false;
			}
			_mainWinHomePageButton = w.GetFirstGroup().AddButton( "HomePage", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Home Page", 10, 375, 160, 45 );
			if( _mainWinHomePageButton != null )
			{
				_mainWinHomePageButton.UseStandardHeight( true );
				_mainWinHomePageButton.SetFont( "Main" );
				_mainWinHomePageButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinHomePageButton.SetTextScale( 0.75f, 0.9f );
				_mainWinHomePageButton.SetTextAlign( TextAlign.Center );
				_mainWinHomePageButton.SetTextLanguageToken( "Startup_HomePage" );
			}
			else
			{
				res = false;
			}
			_mainWinLogButton = w.GetFirstGroup().AddButton( "Log", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Logs", 510, 375, 120, 45 );
			if( _mainWinLogButton != null )
			{
				_mainWinLogButton.UseStandardHeight( true );
				_mainWinLogButton.SetFont( "Main" );
				_mainWinLogButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinLogButton.SetTextScale( 0.75f, 0.9f );
				_mainWinLogButton.SetTextAlign( TextAlign.Center );
				_mainWinLogButton.SetTextLanguageToken( "About_Log" );
			}
			else
			{
				res = false;
			}
			_mainWinForumsButton = w.GetFirstGroup().AddButton( "Forums", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Forums", 180, 375, 145, 45 );
			if( _mainWinForumsButton != null )
			{
				_mainWinForumsButton.UseStandardHeight( true );
				_mainWinForumsButton.SetFont( "Main" );
				_mainWinForumsButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinForumsButton.SetTextScale( 0.75f, 0.9f );
				_mainWinForumsButton.SetTextAlign( TextAlign.Center );
				_mainWinForumsButton.SetTextLanguageToken( "About_Forums" );
			}
			else
			{
				res = false;
			}
			_mainWinPlayPhoneButton = w.GetFirstGroup().AddButton( "PlayPhone", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "PlayPhone", 100, 295, 140, 25 );
			if( _mainWinPlayPhoneButton != null )
			{
				_mainWinPlayPhoneButton.SetFont( "Main" );
				_mainWinPlayPhoneButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinPlayPhoneButton.SetTextScale( 0.75f, 0.9f );
				_mainWinPlayPhoneButton.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// ExtraAction spans x 470 to 615, inside the box's 25 to 620, and calls
			// UseStandardHeight.
			_mainWinExtraActionButton = w.GetFirstGroup().AddButton( "ExtraAction", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Info.", 470, 195, 145, 45 );
			if( _mainWinExtraActionButton != null )
			{
				_mainWinExtraActionButton.UseStandardHeight( true );
				_mainWinExtraActionButton.SetFont( "Main" );
				_mainWinExtraActionButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinExtraActionButton.SetTextScale( 1.0f, 1.0f );
				_mainWinExtraActionButton.SetTextAlign( TextAlign.Center );
				_mainWinExtraActionButton.SetTextLanguageToken( "Common_InfoShort" );
			}
			else
			{
				res = false;
			}
			// DetailsBack and the script button share the same rectangle here, x 25 to 620 and y
			// 95.97 to 183.64, which ends just above the extra box at 190.
			_mainWinDetailsBackText = w.GetFirstGroup().AddButton( "DetailsBack", Engine.GUI.Button.ButtonType.Text, "Back2", "", 25, 95.97f, 595, 87.67f );
			if( _mainWinDetailsBackText != null )
			{
				_mainWinDetailsBackText.SetFont( "Main" );
				_mainWinDetailsBackText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinDetailsBackText.SetTextScale( 1.0f, 1.0f );
				_mainWinDetailsBackText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			_mainWinDetailsScript = w.GetFirstGroup().AddScriptButton( "Details", "Black", 25, 95.97f, 595, 87.67f );
			if( _mainWinDetailsScript != null )
			{
				_mainWinDetailsScript.SetFont( "Main" );
				_mainWinDetailsScript.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinDetailsScript.SetTextScale( 0.9f, 0.9f );
				_mainWinDetailsScript.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			if( !res ) { Log.Error( "Could not add button(s) to window" ); return false; }
			return true;
		}

		/// <summary>
		/// Phone-landscape window at y 55, 425 high, ending at 480. It tags the collection
		/// PhoneLandscape.
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionIPhoneLandscape( Engine.GUI.Collection c )
		{
			_mainWinWindow = null;
			Engine.GUI.Window.CreateInfo ci = new Engine.GUI.Window.CreateInfo() {
				Type = Engine.GUI.Window.WindowType.Normal,
				X = 0,
				Y = 55,
				W = 640,
				H = 425,
				Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
				HasHideButton = true,
				HasExtraButton = false,
				HasTitleBar = true,
				TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
				HideTexbutId = "MWIN_TEXBUT_DEFAULT",
				ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_DEFAULT",
				TitleFontId = "Main",
				TitleStr = "About",
				HideButtonStr = "Back",
				ExtraButtonStr = null,
				TitleLangToken = "About_Title",
				HideButtonLangToken = "Common_ButtonGoBack",
				ExtraButtonLangToken = null
			};
			c.SetScreenLayout( Engine.Program.Layout.PhoneLandscape );
			_mainWinWindow = c.AddWindow( "MainWin", ci );
			if( _mainWinWindow == null )
			{
				Log.Error( "Could not add window" );
				return null;
			}
			_mainWinWindow.SetTitleTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
			_mainWinWindow.SetTitleTextScale( 1.0f, 1.0f );
			_mainWinWindow.SetTitleTextAlign( TextAlign.Center );
			_mainWinWindow.SetExtraSize( 0, 0 );
			if( !AddMainWinWindowButtonsToWindowIPhoneLandscape( _mainWinWindow ) )
			{
				Log.Error( "Could not add buttons to window" );
			}
			_mainWinWindow.SetController( this );
			return _mainWinWindow;
		}

		/// <summary>
		/// Same seventeen widgets for phone landscape, with a right-hand column for SendUser,
		/// GetUser and PlayPhone, as in Normal, and 120-wide bottom buttons. The same clearing and
		/// failure rules apply.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhoneLandscape( Engine.GUI.Window w )
		{
			_mainWinFrame1Text = null;
			_mainWinTitleText = null;
			_mainWinVersionText = null;
			_mainWinCopyrightText = null;
			_mainWinBoxExtraText = null;
			_mainWinExtra1Text = null;
			_mainWinExtra2Text = null;
			_mainWinSendUserButton = null;
			_mainWinGetUserButton = null;
			_mainWinWhatsNewButton = null;
			_mainWinHomePageButton = null;
			_mainWinLogButton = null;
			_mainWinForumsButton = null;
			_mainWinPlayPhoneButton = null;
			_mainWinExtraActionButton = null;
			_mainWinDetailsBackText = null;
			_mainWinDetailsScript = null;
			if( w == null ) { Log.Error( "No window" ); return false; }
			bool res = true;
			// Frame1 is created at 68.35 by 55 and hidden at once.
			_mainWinFrame1Text = w.GetFirstGroup().AddButton( "Frame1", Engine.GUI.Button.ButtonType.Text, "Back1", "", 10, 35, 68.35f, 55 );
			if( _mainWinFrame1Text != null )
			{
				_mainWinFrame1Text.SetFont( "Main" );
				_mainWinFrame1Text.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinFrame1Text.SetTextScale( 1.0f, 1.0f );
				_mainWinFrame1Text.SetTextAlign( TextAlign.Center );
				_mainWinFrame1Text.Hide();
			}
			else
			{
				res = false;
			}
			// Title is 45 high here and centred at 112.5 + 415/2 = 320.
			_mainWinTitleText = w.GetFirstGroup().AddButton( "Title", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "SOLITAIRE 3D", 112.5f, 10, 415, 45 );
			if( _mainWinTitleText != null )
			{
				_mainWinTitleText.SetFont( "Main" );
				_mainWinTitleText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.8f );
				_mainWinTitleText.SetTextScale( 1.6f, 1.74f );
				_mainWinTitleText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Version centred at 247.5 + 145/2 = 320, spanning y 60 to 88.91.
			_mainWinVersionText = w.GetFirstGroup().AddButton( "Version", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Version", 247.5f, 60, 145, 28.91f );
			if( _mainWinVersionText != null )
			{
				_mainWinVersionText.SetFont( "Main" );
				_mainWinVersionText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinVersionText.SetTextScale( 0.9f, 0.9f );
				_mainWinVersionText.SetTextAlign( TextAlign.Center );
				_mainWinVersionText.SetTextLanguageToken( "Startup_Version" );
			}
			else
			{
				res = false;
			}
			_mainWinCopyrightText = w.GetFirstGroup().AddButton( "Copyright", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "(c) 2021 PixelDeck.example", 135, 325, 370, 34.79f );
			if( _mainWinCopyrightText != null )
			{
				_mainWinCopyrightText.SetFont( "Main" );
				_mainWinCopyrightText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinCopyrightText.SetTextScale( 0.9f, 0.9f );
				_mainWinCopyrightText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Extra box spanning x 100 to 540 and y 200 to 310.
			_mainWinBoxExtraText = w.GetFirstGroup().AddButton( "BoxExtra", Engine.GUI.Button.ButtonType.Text, "Back2", "", 100, 200, 440, 110 );
			if( _mainWinBoxExtraText != null )
			{
				_mainWinBoxExtraText.SetFont( "Main" );
				_mainWinBoxExtraText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinBoxExtraText.SetTextScale( 1.0f, 1.0f );
				_mainWinBoxExtraText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Heading centred at 250 + 140/2 = 320, 26.55 high, with its own SetColour alpha.
			_mainWinExtra1Text = w.GetFirstGroup().AddButton( "Extra1", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "extra info", 250, 205, 140, 26.55f );
			if( _mainWinExtra1Text != null )
			{
				_mainWinExtra1Text.SetFont( "Main" );
				_mainWinExtra1Text.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinExtra1Text.SetTextScale( 0.9f, 0.9f );
				_mainWinExtra1Text.SetTextAlign( TextAlign.Center );
				_mainWinExtra1Text.SetTextLanguageToken( "About_Extra1" );
				_mainWinExtra1Text.SetColour( 1.0f, 1.0f, 1.0f, 0.5922363f );
			}
			else
			{
				res = false;
			}
			_mainWinExtra2Text = w.GetFirstGroup().AddButton( "Extra2", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Extra Info Details", 100, 265, 440, 25 );
			if( _mainWinExtra2Text != null )
			{
				_mainWinExtra2Text.SetFont( "Main" );
				_mainWinExtra2Text.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinExtra2Text.SetTextScale( 1.0f, 1.0f );
				_mainWinExtra2Text.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Right-hand column from x 540 to 630, with 35-high buttons at y 10, 50 and 90,
			// leaving 5-unit gaps. PlayPhone stays visible here.
			_mainWinSendUserButton = w.GetFirstGroup().AddButton( "SendUser", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Send User", 540, 10, 90, 35 );
			if( _mainWinSendUserButton != null )
			{
				_mainWinSendUserButton.SetFont( "Main" );
				_mainWinSendUserButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinSendUserButton.SetTextScale( 0.75f, 0.9f );
				_mainWinSendUserButton.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			_mainWinGetUserButton = w.GetFirstGroup().AddButton( "GetUser", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Get User", 540, 50, 90, 35 );
			if( _mainWinGetUserButton != null )
			{
				_mainWinGetUserButton.SetFont( "Main" );
				_mainWinGetUserButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinGetUserButton.SetTextScale( 0.75f, 0.9f );
				_mainWinGetUserButton.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Bottom row of 120-wide, 45-high buttons at y 370. The left edges are 10, 176.67,
			// 343.33 and 510, so each step is (510 − 10)/3 ≈ 166.67 and Log ends at 630. None of
			// the four calls UseStandardHeight in this layout.
			_mainWinWhatsNewButton = w.GetFirstGroup().AddButton( "WhatsNew", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "What's New?", 10, 370, 120, 45 );
			if( _mainWinWhatsNewButton != null )
			{
				_mainWinWhatsNewButton.SetFont( "Main" );
				_mainWinWhatsNewButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinWhatsNewButton.SetTextScale( 0.75f, 0.9f );
				_mainWinWhatsNewButton.SetTextAlign( TextAlign.Center );
				_mainWinWhatsNewButton.SetTextLanguageToken( "About_WhatsNew" );
			}
			else
			{
				res = false;
			}
			_mainWinHomePageButton = w.GetFirstGroup().AddButton( "HomePage", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Home Page", 176.67f, 370, 120, 45 );
			if( _mainWinHomePageButton != null )
			{
				_mainWinHomePageButton.SetFont( "Main" );
				_mainWinHomePageButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinHomePageButton.SetTextScale( 0.75f, 0.9f );
				_mainWinHomePageButton.SetTextAlign( TextAlign.Center );
				_mainWinHomePageButton.SetTextLanguageToken( "Startup_HomePage" );
			}
			else
			{
				res = false;
			}
			_mainWinLogButton = w.GetFirstGroup().AddButton( "Log", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Logs", 510, 370, 120, 45 );
			if( _mainWinLogButton != null )
			{
				_mainWinLogButton.SetFont( "Main" );
				_mainWinLogButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinLogButton.SetTextScale( 0.75f, 0.9f );
				_mainWinLogButton.SetTextAlign( TextAlign.Center );
				_mainWinLogButton.SetTextLanguageToken( "About_Log" );
			}
			else
			{
				res = false;
			}
			_mainWinForumsButton = w.GetFirstGroup().AddButton( "Forums", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Forums", 343.33f, 370, 120, 45 );
			if( _mainWinForumsButton != null )
			{
				_mainWinForumsButton.SetFont( "Main" );
				_mainWinForumsButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinForumsButton.SetTextScale( 0.75f, 0.9f );
				_mainWinForumsButton.SetTextAlign( TextAlign.Center );
				_mainWinForumsButton.SetTextLanguageToken( "About_Forums" );
			}
			else
			{
				res = false;
			}
			_mainWinPlayPhoneButton = w.GetFirstGroup().AddButton( "PlayPhone", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "PlayPhone", 540, 90, 90, 35 );
			if( _mainWinPlayPhoneButton != null )
			{
				_mainWinPlayPhoneButton.SetFont( "Main" );
				_mainWinPlayPhoneButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinPlayPhoneButton.SetTextScale( 0.75f, 0.9f );
				_mainWinPlayPhoneButton.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// ExtraAction spans x 400 to 538, inside the box's 100 to 540. It is the only widget
			// here that calls UseStandardHeight.
			_mainWinExtraActionButton = w.GetFirstGroup().AddButton( "ExtraAction", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Info.", 400, 205, 138, 50 );
			if( _mainWinExtraActionButton != null )
			{
				_mainWinExtraActionButton.UseStandardHeight( true );
				_mainWinExtraActionButton.SetFont( "Main" );
				_mainWinExtraActionButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinExtraActionButton.SetTextScale( 1.0f, 1.0f );
				_mainWinExtraActionButton.SetTextAlign( TextAlign.Center );
				_mainWinExtraActionButton.SetTextLanguageToken( "Common_InfoShort" );
			}
			else
			{
				res = false;
			}
			// DetailsBack and the script button share x 113.7 to 526.31, centred near 320, and y
			// 95.97 to 195.97, which ends above the extra box at 200.
			_mainWinDetailsBackText = w.GetFirstGroup().AddButton( "DetailsBack", Engine.GUI.Button.ButtonType.Text, "Back2", "", 113.7f, 95.97f, 412.61f, 100 );
			if( _mainWinDetailsBackText != null )
			{
				_mainWinDetailsBackText.SetFont( "Main" );
				_mainWinDetailsBackText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinDetailsBackText.SetTextScale( 1.0f, 1.0f );
				_mainWinDetailsBackText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			_mainWinDetailsScript = w.GetFirstGroup().AddScriptButton( "Details", "Black", 113.7f, 95.97f, 412.61f, 100 );
			if( _mainWinDetailsScript != null )
			{
				_mainWinDetailsScript.SetFont( "Main" );
				_mainWinDetailsScript.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinDetailsScript.SetTextScale( 0.9f, 0.9f );
				_mainWinDetailsScript.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			if( !res ) { Log.Error( "Could not add button(s) to window" ); return false; }
			return true;
		}

		/// <summary>
		/// Tablet-portrait window at y 35, 445 high, ending at 480. It tags the collection
		/// TabletPortrait.
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionIPadPortrait( Engine.GUI.Collection c )
		{
			_mainWinWindow = null;
			Engine.GUI.Window.CreateInfo ci = new Engine.GUI.Window.CreateInfo() {
				Type = Engine.GUI.Window.WindowType.Normal,
				X = 0,
				Y = 35,
				W = 640,
				H = 445,
				Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
				HasHideButton = true,
				HasExtraButton = false,
				HasTitleBar = true,
				TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
				HideTexbutId = "MWIN_TEXBUT_DEFAULT",
				ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_DEFAULT",
				TitleFontId = "Main",
				TitleStr = "About",
				HideButtonStr = "Back",
				ExtraButtonStr = null,
				TitleLangToken = "About_Title",
				HideButtonLangToken = "Common_ButtonGoBack",
				ExtraButtonLangToken = null
			};
			c.SetScreenLayout( Engine.Program.Layout.TabletPortrait );
			_mainWinWindow = c.AddWindow( "MainWin", ci );
			if( _mainWinWindow == null )
			{
				Log.Error( "Could not add window" );
				return null;
			}
			_mainWinWindow.SetTitleTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
			_mainWinWindow.SetTitleTextScale( 1.0f, 1.0f );
			_mainWinWindow.SetTitleTextAlign( TextAlign.Center );
			_mainWinWindow.SetExtraSize( 0, 0 );
			if( !AddMainWinWindowButtonsToWindowIPadPortrait( _mainWinWindow ) )
			{
				Log.Error( "Could not add buttons to window" );
			}
			_mainWinWindow.SetController( this );
			return _mainWinWindow;
		}

		/// <summary>
		/// Same seventeen widgets for tablet portrait, with a narrow right-hand column of 20-high
		/// buttons and a tall details area. The same clearing and failure rules apply.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadPortrait( Engine.GUI.Window w )
		{
			_mainWinFrame1Text = null;
			_mainWinTitleText = null;
			_mainWinVersionText = null;
			_mainWinCopyrightText = null;
			_mainWinBoxExtraText = null;
			_mainWinExtra1Text = null;
			_mainWinExtra2Text = null;
			_mainWinSendUserButton = null;
			_mainWinGetUserButton = null;
			_mainWinWhatsNewButton = null;
			_mainWinHomePageButton = null;
			_mainWinLogButton = null;
			_mainWinForumsButton = null;
			_mainWinPlayPhoneButton = null;
			_mainWinExtraActionButton = null;
			_mainWinDetailsBackText = null;
			_mainWinDetailsScript = null;
			if( w == null ) { Log.Error( "No window" ); return false; }
			bool res = true;
			// Frame1 is created at 70 by 31.25 and hidden at once.
			_mainWinFrame1Text = w.GetFirstGroup().AddButton( "Frame1", Engine.GUI.Button.ButtonType.Text, "Back1", "", 15, 10, 70, 31.25f );
			if( _mainWinFrame1Text != null )
			{
				_mainWinFrame1Text.SetFont( "Main" );
				_mainWinFrame1Text.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinFrame1Text.SetTextScale( 1.0f, 1.0f );
				_mainWinFrame1Text.SetTextAlign( TextAlign.Center );
				_mainWinFrame1Text.Hide();
			}
			else
			{
				res = false;
			}
			// Title at y 5, centred at 133.75 + 372.5/2 = 320.
			_mainWinTitleText = w.GetFirstGroup().AddButton( "Title", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "SOLITAIRE 3D", 133.75f, 5, 372.5f, 25 );
			if( _mainWinTitleText != null )
			{
				_mainWinTitleText.SetFont( "Main" );
				_mainWinTitleText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.8f );
				_mainWinTitleText.SetTextScale( 1.6f, 1.74f );
				_mainWinTitleText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Version spans x 248 to 393 and is only 11 high.
			_mainWinVersionText = w.GetFirstGroup().AddButton( "Version", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Version", 248, 45, 145, 11 );
			if( _mainWinVersionText != null )
			{
				_mainWinVersionText.SetFont( "Main" );
				_mainWinVersionText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinVersionText.SetTextScale( 0.9f, 0.9f );
				_mainWinVersionText.SetTextAlign( TextAlign.Center );
				_mainWinVersionText.SetTextLanguageToken( "Startup_Version" );
			}
			else
			{
				res = false;
			}
			_mainWinCopyrightText = w.GetFirstGroup().AddButton( "Copyright", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "(c) 2021 PixelDeck.example", 130.65f, 375, 375, 20 );
			if( _mainWinCopyrightText != null )
			{
				_mainWinCopyrightText.SetFont( "Main" );
				_mainWinCopyrightText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinCopyrightText.SetTextScale( 0.9f, 0.9f );
				_mainWinCopyrightText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Extra box spanning x 60 to 580 and y 270 to 330.
			_mainWinBoxExtraText = w.GetFirstGroup().AddButton( "BoxExtra", Engine.GUI.Button.ButtonType.Text, "Back2", "", 60, 270, 520, 60 );
			if( _mainWinBoxExtraText != null )
			{
				_mainWinBoxExtraText.SetFont( "Main" );
				_mainWinBoxExtraText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinBoxExtraText.SetTextScale( 1.0f, 1.0f );
				_mainWinBoxExtraText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Heading centred at 198.75 + 242.5/2 = 320, 15 high.
			_mainWinExtra1Text = w.GetFirstGroup().AddButton( "Extra1", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "extra info", 198.75f, 275, 242.5f, 15 );
			if( _mainWinExtra1Text != null )
			{
				_mainWinExtra1Text.SetFont( "Main" );
				_mainWinExtra1Text.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinExtra1Text.SetTextScale( 0.9f, 0.9f );
				_mainWinExtra1Text.SetTextAlign( TextAlign.Center );
				_mainWinExtra1Text.SetTextLanguageToken( "About_Extra1" );
				_mainWinExtra1Text.SetColour( 1.0f, 1.0f, 1.0f, 0.5580932f );
			}
			else
			{
				res = false;
			}
			// Second line of the box, centred at 95 + 450/2 = 320, from y 305 to 325.
			_mainWinExtra2Text = w.GetFirstGroup().AddButton( "Extra2", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Extra Info Details", 95, 305, 450, 20 );
			if( _mainWinExtra2Text != null )
			{
				_mainWinExtra2Text.SetFont( "Main" );
				_mainWinExtra2Text.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinExtra2Text.SetTextScale( 1.0f, 1.0f );
				_mainWinExtra2Text.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Right-hand column from x 520 to 625, 20 high, with SendUser at y 10 and GetUser at y
			// 35. PlayPhone is placed at y 25 to 45, overlapping GetUser's 35 to 55, and is
			// hidden.
			_mainWinSendUserButton = w.GetFirstGroup().AddButton( "SendUser", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Send User", 520, 10, 105, 20 );
			if( _mainWinSendUserButton != null )
			{
				_mainWinSendUserButton.SetFont( "Main" );
				_mainWinSendUserButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinSendUserButton.SetTextScale( 0.75f, 0.9f );
				_mainWinSendUserButton.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			_mainWinGetUserButton = w.GetFirstGroup().AddButton( "GetUser", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Get User", 520, 35, 105, 20 );
			if( _mainWinGetUserButton != null )
			{
				_mainWinGetUserButton.SetFont( "Main" );
				_mainWinGetUserButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinGetUserButton.SetTextScale( 0.75f, 0.9f );
				_mainWinGetUserButton.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Bottom row of 120-wide, 30-high buttons at y 410. The left edges are 15, 176.67,
			// 343.33 and 505, so Log ends at 625. All four call UseStandardHeight.
			_mainWinWhatsNewButton = w.GetFirstGroup().AddButton( "WhatsNew", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "What's New?", 15, 410, 120, 30 );
			if( _mainWinWhatsNewButton != null )
			{
				_mainWinWhatsNewButton.UseStandardHeight( true );
				_mainWinWhatsNewButton.SetFont( "Main" );
				_mainWinWhatsNewButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinWhatsNewButton.SetTextScale( 0.75f, 0.9f );
				_mainWinWhatsNewButton.SetTextAlign( TextAlign.Center );
				_mainWinWhatsNewButton.SetTextLanguageToken( "About_WhatsNew" );
			}
			else
			{
				res = false;
			}
			_mainWinHomePageButton = w.GetFirstGroup().AddButton( "HomePage", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Home Page", 176.67f, 410, 120, 30 );
			if( _mainWinHomePageButton != null )
			{
				_mainWinHomePageButton.UseStandardHeight( true );
				_mainWinHomePageButton.SetFont( "Main" );
				_mainWinHomePageButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinHomePageButton.SetTextScale( 0.75f, 0.9f );
				_mainWinHomePageButton.SetTextAlign( TextAlign.Center );
				_mainWinHomePageButton.SetTextLanguageToken( "Startup_HomePage" );
			}
			else
			{
				res = false;
			}
			_mainWinLogButton = w.GetFirstGroup().AddButton( "Log", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Logs", 505, 410, 120, 30 );
			if( _mainWinLogButton != null )
			{
				_mainWinLogButton.UseStandardHeight( true );
				_mainWinLogButton.SetFont( "Main" );
				_mainWinLogButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinLogButton.SetTextScale( 0.75f, 0.9f );
				_mainWinLogButton.SetTextAlign( TextAlign.Center );
				_mainWinLogButton.SetTextLanguageToken( "About_Log" );
			}
			else
			{
				res = false;
			}
			_mainWinForumsButton = w.GetFirstGroup().AddButton( "Forums", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Forums", 343.33f, 410, 120, 30 );
			if( _mainWinForumsButton != null )
			{
				_mainWinForumsButton.UseStandardHeight( true );
				_mainWinForumsButton.SetFont( "Main" );
				_mainWinForumsButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinForumsButton.SetTextScale( 0.75f, 0.9f );
				_mainWinForumsButton.SetTextAlign( TextAlign.Center );
				_mainWinForumsButton.SetTextLanguageToken( "About_Forums" );
			}
			else
			{
				res = false;
			}
			_mainWinPlayPhoneButton = w.GetFirstGroup().AddButton( "PlayPhone", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "PlayPhone", 520, 25, 105, 20 );
			if( _mainWinPlayPhoneButton != null )
			{
				_mainWinPlayPhoneButton.SetFont( "Main" );
				_mainWinPlayPhoneButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinPlayPhoneButton.SetTextScale( 0.75f, 0.9f );
				_mainWinPlayPhoneButton.SetTextAlign( TextAlign.Center );
				_mainWinPlayPhoneButton.Hide();
			}
			else
			{
				res = false;
			}
			// ExtraAction spans x 465 to 572.5, inside the box's 60 to 580.
			_mainWinExtraActionButton = w.GetFirstGroup().AddButton( "ExtraAction", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Info.", 465, 275, 107.5f, 30 );
			if( _mainWinExtraActionButton != null )
			{
				_mainWinExtraActionButton.UseStandardHeight( true );
				_mainWinExtraActionButton.SetFont( "Main" );
				_mainWinExtraActionButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinExtraActionButton.SetTextScale( 1.0f, 1.0f );
				_mainWinExtraActionButton.SetTextAlign( TextAlign.Center );
				_mainWinExtraActionButton.SetTextLanguageToken( "Common_InfoShort" );
			}
			else
			{
				res = false;
			}
			// DetailsBack and the script button share x 60 to 580 and y 65.97 to 265.97, ending 4
			// units above the extra box.
			_mainWinDetailsBackText = w.GetFirstGroup().AddButton( "DetailsBack", Engine.GUI.Button.ButtonType.Text, "Back2", "", 60, 65.97f, 520, 200 );
			if( _mainWinDetailsBackText != null )
			{
				_mainWinDetailsBackText.SetFont( "Main" );
				_mainWinDetailsBackText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinDetailsBackText.SetTextScale( 1.0f, 1.0f );
				_mainWinDetailsBackText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			_mainWinDetailsScript = w.GetFirstGroup().AddScriptButton( "Details", "Black", 60, 65.97f, 520, 200 );
			if( _mainWinDetailsScript != null )
			{
				_mainWinDetailsScript.SetFont( "Main" );
				_mainWinDetailsScript.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinDetailsScript.SetTextScale( 0.9f, 0.9f );
				_mainWinDetailsScript.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			if( !res ) { Log.Error( "Could not add button(s) to window" ); return false; }
			return true;
		}

		/// <summary>
		/// Tablet-landscape window at y 40, 440 high, ending at 480. It tags the collection
		/// TabletLandscape.
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionIPadLandscape( Engine.GUI.Collection c )
		{
			_mainWinWindow = null;
			Engine.GUI.Window.CreateInfo ci = new Engine.GUI.Window.CreateInfo() {
				Type = Engine.GUI.Window.WindowType.Normal,
				X = 0,
				Y = 40,
				W = 640,
				H = 440,
				Moveable = Engine.GUI.Window.MoveableType.NotMoveable,
				HasHideButton = true,
				HasExtraButton = false,
				HasTitleBar = true,
				TitleTexbutId = "MWIN_TEXBUT_DEFAULT",
				HideTexbutId = "MWIN_TEXBUT_DEFAULT",
				ExtraTexbutId = null,
				BackTexbutId = "MWIN_TEXBUT_DEFAULT",
				TitleFontId = "Main",
				TitleStr = "About",
				HideButtonStr = "Back",
				ExtraButtonStr = null,
				TitleLangToken = "About_Title",
				HideButtonLangToken = "Common_ButtonGoBack",
				ExtraButtonLangToken = null
			};
			c.SetScreenLayout( Engine.Program.Layout.TabletLandscape );
			_mainWinWindow = c.AddWindow( "MainWin", ci );
			if( _mainWinWindow == null )
			{
				Log.Error( "Could not add window" );
				return null;
			}
			_mainWinWindow.SetTitleTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
			_mainWinWindow.SetTitleTextScale( 1.0f, 1.0f );
			_mainWinWindow.SetTitleTextAlign( TextAlign.Center );
			_mainWinWindow.SetExtraSize( 0, 0 );
			if( !AddMainWinWindowButtonsToWindowIPadLandscape( _mainWinWindow ) )
			{
				Log.Error( "Could not add buttons to window" );
			}
			_mainWinWindow.SetController( this );
			return _mainWinWindow;
		}

		/// <summary>
		/// Same seventeen widgets for tablet landscape. This is the one layout where Version also
		/// gets a SetColour call and where ExtraAction does not call UseStandardHeight. The same
		/// clearing and failure rules apply.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadLandscape( Engine.GUI.Window w )
		{
			_mainWinFrame1Text = null;
			_mainWinTitleText = null;
			_mainWinVersionText = null;
			_mainWinCopyrightText = null;
			_mainWinBoxExtraText = null;
			_mainWinExtra1Text = null;
			_mainWinExtra2Text = null;
			_mainWinSendUserButton = null;
			_mainWinGetUserButton = null;
			_mainWinWhatsNewButton = null;
			_mainWinHomePageButton = null;
			_mainWinLogButton = null;
			_mainWinForumsButton = null;
			_mainWinPlayPhoneButton = null;
			_mainWinExtraActionButton = null;
			_mainWinDetailsBackText = null;
			_mainWinDetailsScript = null;
			if( w == null ) { Log.Error( "No window" ); return false; }
			bool res = true;
			// Frame1 is created as a 50 by 50 square and hidden at once.
			_mainWinFrame1Text = w.GetFirstGroup().AddButton( "Frame1", Engine.GUI.Button.ButtonType.Text, "Back1", "", 15, 15, 50, 50 );
			if( _mainWinFrame1Text != null )
			{
				_mainWinFrame1Text.SetFont( "Main" );
				_mainWinFrame1Text.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinFrame1Text.SetTextScale( 1.0f, 1.0f );
				_mainWinFrame1Text.SetTextAlign( TextAlign.Center );
				_mainWinFrame1Text.Hide();
			}
			else
			{
				res = false;
			}
			// Title centred at 145 + 350/2 = 320.
			_mainWinTitleText = w.GetFirstGroup().AddButton( "Title", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "SOLITAIRE 3D", 145, 10, 350, 30 );
			if( _mainWinTitleText != null )
			{
				_mainWinTitleText.SetFont( "Main" );
				_mainWinTitleText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.8f );
				_mainWinTitleText.SetTextScale( 1.6f, 1.74f );
				_mainWinTitleText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Version centred at 207.5 + 225/2 = 320. Only in this layout does it also receive a
			// SetColour call, with the same value as Extra1 below.
			_mainWinVersionText = w.GetFirstGroup().AddButton( "Version", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Version", 207.5f, 55, 225, 20 );
			if( _mainWinVersionText != null )
			{
				_mainWinVersionText.SetFont( "Main" );
				_mainWinVersionText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinVersionText.SetTextScale( 0.9f, 0.9f );
				_mainWinVersionText.SetTextAlign( TextAlign.Center );
				_mainWinVersionText.SetTextLanguageToken( "Startup_Version" );
				_mainWinVersionText.SetColour( 1.0f, 1.0f, 1.0f, 0.503999f );
			}
			else
			{
				res = false;
			}
			_mainWinCopyrightText = w.GetFirstGroup().AddButton( "Copyright", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "(c) 2021 PixelDeck.example", 125.5f, 360, 385, 20 );
			if( _mainWinCopyrightText != null )
			{
				_mainWinCopyrightText.SetFont( "Main" );
				_mainWinCopyrightText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinCopyrightText.SetTextScale( 0.9f, 0.9f );
				_mainWinCopyrightText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Extra box spanning x 107.35 to 532.35 and y 270 to 340; DetailsBack uses the same
			// horizontal span.
			_mainWinBoxExtraText = w.GetFirstGroup().AddButton( "BoxExtra", Engine.GUI.Button.ButtonType.Text, "Back2", "", 107.35f, 270, 425, 70 );
			if( _mainWinBoxExtraText != null )
			{
				_mainWinBoxExtraText.SetFont( "Main" );
				_mainWinBoxExtraText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinBoxExtraText.SetTextScale( 1.0f, 1.0f );
				_mainWinBoxExtraText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Heading spans x 179.64 to 459.64, centred near 320, 14.13 high.
			_mainWinExtra1Text = w.GetFirstGroup().AddButton( "Extra1", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "extra info", 179.64f, 275, 280, 14.13f );
			if( _mainWinExtra1Text != null )
			{
				_mainWinExtra1Text.SetFont( "Main" );
				_mainWinExtra1Text.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinExtra1Text.SetTextScale( 0.9f, 0.9f );
				_mainWinExtra1Text.SetTextAlign( TextAlign.Center );
				_mainWinExtra1Text.SetTextLanguageToken( "About_Extra1" );
				_mainWinExtra1Text.SetColour( 1.0f, 1.0f, 1.0f, 0.503999f );
			}
			else
			{
				res = false;
			}
			_mainWinExtra2Text = w.GetFirstGroup().AddButton( "Extra2", Engine.GUI.Button.ButtonType.Text, "MWIN_TEXBUT_NONE", "Extra Info Details", 120, 310, 400, 25 );
			if( _mainWinExtra2Text != null )
			{
				_mainWinExtra2Text.SetFont( "Main" );
				_mainWinExtra2Text.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinExtra2Text.SetTextScale( 1.0f, 1.0f );
				_mainWinExtra2Text.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Right-hand column from x 550 to 630, 30 high, with SendUser at y 10 and GetUser at y
			// 45. PlayPhone sits at the same y as GetUser, 5 units further right, and is hidden.
			_mainWinSendUserButton = w.GetFirstGroup().AddButton( "SendUser", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Send User", 550, 10, 80, 30 );
			if( _mainWinSendUserButton != null )
			{
				_mainWinSendUserButton.SetFont( "Main" );
				_mainWinSendUserButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinSendUserButton.SetTextScale( 0.75f, 0.9f );
				_mainWinSendUserButton.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			_mainWinGetUserButton = w.GetFirstGroup().AddButton( "GetUser", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Get User", 550, 45, 80, 30 );
			if( _mainWinGetUserButton != null )
			{
				_mainWinGetUserButton.SetFont( "Main" );
				_mainWinGetUserButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinGetUserButton.SetTextScale( 0.75f, 0.9f );
				_mainWinGetUserButton.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			// Bottom row of 120-wide, 35-high buttons at y 395, with left edges 10, 175, 345 and
			// 510, leaving gaps of 45, 50 and 45. Log ends at 630. All four call
			// UseStandardHeight.
			_mainWinWhatsNewButton = w.GetFirstGroup().AddButton( "WhatsNew", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "What's New?", 10, 395, 120, 35 );
			if( _mainWinWhatsNewButton != null )
			{
				_mainWinWhatsNewButton.UseStandardHeight( true );
				_mainWinWhatsNewButton.SetFont( "Main" );
				_mainWinWhatsNewButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinWhatsNewButton.SetTextScale( 0.75f, 0.9f );
				_mainWinWhatsNewButton.SetTextAlign( TextAlign.Center );
				_mainWinWhatsNewButton.SetTextLanguageToken( "About_WhatsNew" );
			}
			else
			{
				res = false;
			}
			_mainWinHomePageButton = w.GetFirstGroup().AddButton( "HomePage", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Home Page", 175, 395, 120, 35 );
			if( _mainWinHomePageButton != null )
			{
				_mainWinHomePageButton.UseStandardHeight( true );
				_mainWinHomePageButton.SetFont( "Main" );
				_mainWinHomePageButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinHomePageButton.SetTextScale( 0.75f, 0.9f );
				_mainWinHomePageButton.SetTextAlign( TextAlign.Center );
				_mainWinHomePageButton.SetTextLanguageToken( "Startup_HomePage" );
			}
			else
			{
				res = false;
			}
			_mainWinLogButton = w.GetFirstGroup().AddButton( "Log", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Logs", 510, 395, 120, 35 );
			if( _mainWinLogButton != null )
			{
				_mainWinLogButton.UseStandardHeight( true );
				_mainWinLogButton.SetFont( "Main" );
				_mainWinLogButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinLogButton.SetTextScale( 0.75f, 0.9f );
				_mainWinLogButton.SetTextAlign( TextAlign.Center );
				_mainWinLogButton.SetTextLanguageToken( "About_Log" );
			}
			else
			{
				res = false;
			}
			_mainWinForumsButton = w.GetFirstGroup().AddButton( "Forums", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Forums", 345, 395, 120, 35 );
			if( _mainWinForumsButton != null )
			{
				_mainWinForumsButton.UseStandardHeight( true );
				_mainWinForumsButton.SetFont( "Main" );
				_mainWinForumsButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinForumsButton.SetTextScale( 0.75f, 0.9f );
				_mainWinForumsButton.SetTextAlign( TextAlign.Center );
				_mainWinForumsButton.SetTextLanguageToken( "About_Forums" );
			}
			else
			{
				res = false;
			}
			_mainWinPlayPhoneButton = w.GetFirstGroup().AddButton( "PlayPhone", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "PlayPhone", 555, 45, 80, 30 );
			if( _mainWinPlayPhoneButton != null )
			{
				_mainWinPlayPhoneButton.SetFont( "Main" );
				_mainWinPlayPhoneButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinPlayPhoneButton.SetTextScale( 0.75f, 0.9f );
				_mainWinPlayPhoneButton.SetTextAlign( TextAlign.Center );
				_mainWinPlayPhoneButton.Hide();
			}
			else
			{
				res = false;
			}
			// ExtraAction spans x 445 to 529, inside the box's right edge at 532.35. Unlike the
			// other four layouts, it does not call UseStandardHeight.
			_mainWinExtraActionButton = w.GetFirstGroup().AddButton( "ExtraAction", Engine.GUI.Button.ButtonType.PushButton, "MWIN_TEXBUT_DEFAULT", "Info.", 445, 275, 84, 33 );
			if( _mainWinExtraActionButton != null )
			{
				_mainWinExtraActionButton.SetFont( "Main" );
				_mainWinExtraActionButton.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinExtraActionButton.SetTextScale( 1.0f, 1.0f );
				_mainWinExtraActionButton.SetTextAlign( TextAlign.Center );
				_mainWinExtraActionButton.SetTextLanguageToken( "Common_InfoShort" );
			}
			else
			{
				res = false;
			}
			// DetailsBack and the script button share x 107.35 to 532.35 and y 85.97 to 265.97,
			// ending 4 units above the extra box.
			_mainWinDetailsBackText = w.GetFirstGroup().AddButton( "DetailsBack", Engine.GUI.Button.ButtonType.Text, "Back2", "", 107.35f, 85.97f, 425, 180 );
			if( _mainWinDetailsBackText != null )
			{
				_mainWinDetailsBackText.SetFont( "Main" );
				_mainWinDetailsBackText.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinDetailsBackText.SetTextScale( 1.0f, 1.0f );
				_mainWinDetailsBackText.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			_mainWinDetailsScript = w.GetFirstGroup().AddScriptButton( "Details", "Black", 107.35f, 85.97f, 425, 180 );
			if( _mainWinDetailsScript != null )
			{
				_mainWinDetailsScript.SetFont( "Main" );
				_mainWinDetailsScript.SetTextColour( 1.0f, 1.0f, 1.0f, 0.7f );
				_mainWinDetailsScript.SetTextScale( 0.9f, 0.9f );
				_mainWinDetailsScript.SetTextAlign( TextAlign.Center );
			}
			else
			{
				res = false;
			}
			if( !res ) { Log.Error( "Could not add button(s) to window" ); return false; }
			return true;
		}
		
		/// <summary>
		/// Clears the collection, the window and all seventeen widget references, but leaves
		/// _program and base-class state alone. Both constructors call it first; the button
		/// builders clear only the seventeen widget fields, not the collection or window.
		/// </summary>
		public override void RemoveVars()
		{
			_collection = null;
			_mainWinWindow = null;
			_mainWinFrame1Text = null;
			_mainWinTitleText = null;
			_mainWinVersionText = null;
			_mainWinCopyrightText = null;
			_mainWinBoxExtraText = null;
			_mainWinExtra1Text = null;
			_mainWinExtra2Text = null;
			_mainWinSendUserButton = null;
			_mainWinGetUserButton = null;
			_mainWinWhatsNewButton = null;
			_mainWinHomePageButton = null;
			_mainWinLogButton = null;
			_mainWinForumsButton = null;
			_mainWinPlayPhoneButton = null;
			_mainWinExtraActionButton = null;
			_mainWinDetailsBackText = null;
			_mainWinDetailsScript = null;
		}
	}
}

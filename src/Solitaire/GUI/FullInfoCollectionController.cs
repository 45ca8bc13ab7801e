/*
 * Builds the upgrade-offer screen: a collection named "FullInfo" on the main window's desktop
 * holding one 640x480 window, "MainWin", with a title, a background panel and seven more push
 * buttons. CreateCollection passes the desktop to AddCollectionToDesktop, which adds the
 * collection and picks one of five window builders from the main window's screen layout. Each
 * window builder creates the window, calls its matching button builder and then registers this
 * controller on the window. Every builder writes the same public fields, so they hold whatever the
 * most recent build produced. The tick, render and start callbacks do nothing, and ButtonsCallback
 * reports every press as unhandled.
 */
using System;
using Engine;
using Engine.GUI;

namespace Solitaire.GUI
{
	/// <summary>
	/// The controller class for the collection 'FullInfo'. This puts up the upgrade info window and its buttons.
	/// </summary>
	public class FullInfoCollectionController : Engine.GUI.CollectionController
	{
		/// <summary>
		/// Taken from _mwin._program whenever a screens object is bound; stays null if neither
		/// constructor finds a main window.
		/// </summary>
		public Engine.Program _program;
		/// <summary>
		/// Set only by AddCollectionToDesktop, and only after the "FullInfo" collection was
		/// created; reset to null at the start of each call, so it is null after a failed build.
		/// </summary>
		public Engine.GUI.Collection _collection;
		/// <summary>
		/// The "MainWin" window of the most recent window builder; null if AddWindow failed.
		/// </summary>
		public Engine.GUI.Window _mainWinWindow;
		/// <summary>
		/// This field and the seven button fields below are cleared and refilled by whichever
		/// button builder ran last, so their positions and sizes depend on the layout chosen; any
		/// that failed to create stay null.
		/// </summary>
		public Engine.GUI.Button _mainWinTitleButton;
		public Engine.GUI.Button _mainWinBgButton;
		public Engine.GUI.Button _mainWinDoneButton;
		public Engine.GUI.Button _mainWinGetButton;
		public Engine.GUI.Button _mainWinCurGameNameButton;
		public Engine.GUI.Button _mainWinPrevGameButton;
		public Engine.GUI.Button _mainWinNextGameButton;
		public Engine.GUI.Button _mainWinGameListButton;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Solitaire.GUI.FullInfoCollectionController"/> class.
		/// </summary>
		/// <param name="mwin">The main window.</param>
		/// <param name="screens">The screens collection.</param>
		public FullInfoCollectionController(Engine.GUI.MWin mwin,Engine.GUI.Screens screens)
			: base(mwin,screens)
		{
			// RemoveVars does not touch _program, so it is cleared here on its own.
			_program=null;
			
			// Clears every collection, window and button reference before binding, so the
			// controller starts with no UI built.
			RemoveVars();
			if(screens!=null)
			{
				SetScreensVar(screens);
			}
			// With a null screens argument SetScreensVar is skipped, and _program gets a value
			// here only if the base constructor already set _mwin from the mwin argument.
			if(_mwin!=null)
				_program=_mwin._program;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Solitaire.GUI.FullInfoCollectionController"/> class.
		/// </summary>
		/// <param name="screens">The screens array.</param>
		public FullInfoCollectionController(Engine.GUI.Screens screens)
			: base(screens)
		{
			// Same steps as the other constructor, but the base receives no main window, so
			// _program is only set when screens is given or the base finds a main window itself.
			_program=null;
			RemoveVars();
			if(screens!=null)
			{
				SetScreensVar(screens);
			}

			if(_mwin!=null)
				_program=_mwin._program;
		}
		
		/// <summary>
		/// Sets the screens variable.
		/// </summary>
		public void SetScreensVar(Engine.GUI.Screens screens)
		{
			// Requires a screens object that already has a main window; the _program read below
			// dereferences that main window, so a null one would throw there.
			Log.Assert(screens!=null && screens.GetMWin()!=null,"");
			SetScreens(screens);		//and set base class version
			// The main window held by screens replaces any _mwin passed to the constructor, and
			// _program follows it.
			_mwin=screens.GetMWin();
			_program=_mwin._program;
		}
		
		/// <summary>
		/// Puts the class on the screens array with the Id.
		/// </summary>
		public bool AddToScreens(Engine.GUI.Screens screens,FourCharId screenId)
		{
			// Binds the screens first, so the fields are set even if AddScreen then refuses the
			// id; the return value is only AddScreen's result.
			Log.Assert(screens!=null,"");
			
			//set the vars
			SetScreensVar(screens);
			//also put on the screens array
			return screens.AddScreen(screenId,this);
		}
		
		/// <summary>
		/// Time event call back for when started. (in starting state)
		/// </summary>
		public override void StartingCB(object extraData)
		{
		}

		/// <summary>
		/// No per-frame work; the screen is static once built.
		/// </summary>
		public override void TickCB()
		{
		}

		/// <summary>
		/// Nothing is drawn here beyond what the window and its buttons draw themselves.
		/// </summary>
		public override void RenderCB(RenderStage renderStage)
		{
		}

		/// <summary>
		/// Returning false marks the press as not handled by this controller, so Get, Later, the
		/// arrows and the list button trigger no action in this class.
		/// </summary>
		public override bool ButtonsCallback(Engine.GUI.Button b,Engine.GUI.Button.CallbackInfo ci)
		{
                        //was not handled
			return false;
		}

		//creates the collection for you and then fills it, puts the collection into _collection
		public override bool CreateCollection(Engine.GUI.MWin mwinp)
		{
			// Without a main window there is no desktop or layout to build from, so the call fails
			// before anything is added.
			if(mwinp==null)
			{
				Engine.Log.Error("No mwinp");
				return false;
			}
			
			//always use desktop
			if(AddCollectionToDesktop(mwinp,mwinp.GetDesktop())==null)
				return false;
			
			// True only means the collection was created; window or button failures inside the
			// builders are logged but still reach this return.
			return true;
		}
		
		/// <summary>
		/// Adds the collection(s) used to display the menu screen to the desktop given.
		/// </summary>
		/// <param name='mwinp' type='Engine.GUI.MWin'>
		///   The main window.
		/// </param>
		/// <param name='desktop' type='Engine.GUI.Desktop'>
		///   Desktop.
		/// </param>
		public Engine.GUI.Collection AddCollectionToDesktop(Engine.GUI.MWin mwinp,Engine.GUI.Desktop desktop)
		{
			Engine.GUI.Collection c;
			
			// Cleared first so that every failure path below leaves _collection null.
			_collection=null;
			if(mwinp==null)
			{
				Engine.Log.Error("No mwinp");
				return null;
			}
			
			//check for desktop if this is null then use the default desktop
			Engine.GUI.Desktop desktopNewOrExisting;
			
			//check for valid desktop
			if(desktop!=null)	//then a desktop was passed in
			{
				// A caller-supplied desktop takes priority over the main window's own.
				desktopNewOrExisting=desktop;
			}
			else	//else use the default
			{
				// CreateCollection passes mwinp.GetDesktop() in, so when that is null this
				// fallback asks the same method again and fails with the logged error.
				desktopNewOrExisting=mwinp.GetDesktop();
				if(desktopNewOrExisting==null)
				{
					Engine.Log.Error("Could not get default desktop");
					return null;
				}
			}
			
			// Adds the collection to the chosen desktop; a null result means nothing was built and
			// the method returns null.
			c=desktopNewOrExisting.AddCollection("FullInfo");
			if(c!=null)
			{
				// Dispatch on the main window's layout: each of the five known layouts matches
				// exactly one of the following checks, e.g. PhoneLandscape runs only
				// AddMainWinWindowToCollectionIPhoneLandscape.
				bool didIt=false;
				// This first layout is provisional; every window builder then calls
				// SetScreenLayout again with its own layout.
				c.SetScreenLayout(mwinp.GetScreenLayout());		//until added to this level, collections use the desktop, or screen layout to draw
				
				//add client window
				if(mwinp.GetScreenLayout()==Engine.Program.Layout.Desktop)
				{
					AddMainWinWindowToCollectionNormal(c);
					didIt=true;
				}
				
				if(mwinp.GetScreenLayout()==Engine.Program.Layout.PhonePortrait)
				{
					AddMainWinWindowToCollectionIPhonePortrait(c);
					didIt=true;
				}
				
				if(mwinp.GetScreenLayout()==Engine.Program.Layout.PhoneLandscape)
				{
					AddMainWinWindowToCollectionIPhoneLandscape(c);
					didIt=true;
				}
				
				if(mwinp.GetScreenLayout()==Engine.Program.Layout.TabletPortrait)
				{
					AddMainWinWindowToCollectionIPadPortrait(c);
					didIt=true;
				}
				
				if(mwinp.GetScreenLayout()==Engine.Program.Layout.TabletLandscape)
				{
					AddMainWinWindowToCollectionIPadLandscape(c);
					didIt=true;
				}
				
				//small to large
				if(didIt==false)
				{
					if(mwinp.GetScreenLayout()==Engine.Program.Layout.TabletPortrait)
					{
						AddMainWinWindowToCollectionIPhonePortrait(c);
						didIt=true;
					}
					
					if(mwinp.GetScreenLayout()==Engine.Program.Layout.TabletLandscape)
					{
						AddMainWinWindowToCollectionIPhoneLandscape(c);
						didIt=true;
					}
				}
				
				// A layout other than the five checked above gets the desktop window, whose
				// builder also sets the collection layout to Desktop.
				if(didIt==false)
				{
					AddMainWinWindowToCollectionNormal(c);
					didIt=true;
				}
			}
			else
			{
				Engine.Log.Error("Could not create collection 'FullInfo'");
				return null;
			}
			
			// Stored only once the collection exists, even if the window builder inside returned
			// null.
			_collection=c;
			return c;
		}

		public bool AddMainWinWindowButtonsToWindowForLayout(Engine.Program.Layout layout,Engine.GUI.Window w)
		{
			// Rebuilds only the buttons on an existing window for a given layout; it neither
			// creates the window nor changes the collection's layout or controller.
			if(w==null)
			{
				Engine.Log.ErrorDoesNotExist(null);
				return false;
			}
			
			// Uses the same five-way dispatch and default as AddCollectionToDesktop, but on the
			// layout argument instead of the main window's layout.
			bool didIt=false;
			
			if(layout==Engine.Program.Layout.Desktop)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				didIt=true;
			}
			
			if(layout==Engine.Program.Layout.PhonePortrait)
			{
				AddMainWinWindowButtonsToWindowIPhonePortrait(w);
				didIt=true;
			}
			
			if(layout==Engine.Program.Layout.PhoneLandscape)
			{
				AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
				didIt=true;
			}
			
			if(layout==Engine.Program.Layout.TabletPortrait)
			{
				AddMainWinWindowButtonsToWindowIPadPortrait(w);
				didIt=true;
			}
			
			if(layout==Engine.Program.Layout.TabletLandscape)
			{
				AddMainWinWindowButtonsToWindowIPadLandscape(w);
				didIt=true;
			}
			
			//small to large
			if(didIt==false)
			{
				if(layout==Engine.Program.Layout.TabletPortrait)
				{
					AddMainWinWindowButtonsToWindowIPhonePortrait(w);
					didIt=true;
				}
				
				if(layout==Engine.Program.Layout.TabletLandscape)
				{
					AddMainWinWindowButtonsToWindowIPhoneLandscape(w);
					didIt=true;
				}
			}
			
			if(didIt==false)
			{
				AddMainWinWindowButtonsToWindowNormal(w);
				didIt=true;
			}
			
			// True whenever w is non-null, since one builder always runs; the builder's own
			// success or failure is not part of this result.
			return didIt;
		}

		/// <summary>
		/// Add the window 'MainWin' and returns it. NOTE - not all buttons are null until you use AddCollectionToDesktop
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionNormal(Collection c)
		{
			// Cleared first so a failed AddWindow leaves no earlier window in the field.
			_mainWinWindow=null;
			
			// Full 640x480 window at the origin, fixed in place, with no title bar, hide or extra
			// button, and a background texbut of MWIN_TEXBUT_NONE; every other window builder uses
			// the same settings.
			Engine.GUI.Window.CreateInfo wci = 
				new Engine.GUI.Window.CreateInfo{Type=Engine.GUI.Window.WindowType.Normal,X=0,Y=0,W=640,H=480,Moveable=Engine.GUI.Window.MoveableType.NotMoveable,
											  HasHideButton=false,HasExtraButton=false,HasTitleBar=false,TitleTexbutId="MWIN_TEXBUT_NONE",HideTexbutId=null,ExtraTexbutId=null,BackTexbutId="MWIN_TEXBUT_NONE",TitleFontId="MWIN_FONT_DEFAULT",
											  TitleStr=null,HideButtonStr=null,ExtraButtonStr=null,TitleLangToken=null,HideButtonLangToken=null,ExtraButtonLangToken=null};

			// This builder is also the default for unmatched layouts, so the collection is set to
			// Desktop even when the main window reports some other layout.
			c.SetScreenLayout(Engine.Program.Layout.Desktop);		//set this one to use desktop always
			// A null result ends the build here; no buttons are added and no controller is set.
			_mainWinWindow=c.AddWindow("MainWin",wci);
			if(_mainWinWindow==null)
			{
				Engine.Log.Error("Could not add window");
				return null;
			}
			
			// Title text styling is set even though the window was created without a title bar.
			_mainWinWindow.SetTitleTextColour(1,1,1,1);
			_mainWinWindow.SetTitleTextScale(1,1);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0,0);
			
			//add the buttons to this window - ALL sizes and positions for layouts are inside this function
			if(AddMainWinWindowButtonsToWindowNormal(_mainWinWindow)==false)
				Engine.Log.Error("Could not add buttons to window");
			
			//add a controller to the window ("this" is this class)
			_mainWinWindow.SetController(this);
			// The window is returned even when its buttons failed, since that failure is only
			// logged above.
			return _mainWinWindow;
		}
		
		/// <summary>
		/// Adds the buttons to the main win window.
		/// NOTE - the coords of all buttons are in window coords.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowNormal(Engine.GUI.Window w)
		{
			// Clearing all eight fields first means a null window, or a button that fails below,
			// leaves null instead of a button from an earlier layout.
			_mainWinTitleButton=null;
			_mainWinBgButton=null;
			_mainWinDoneButton=null;
			_mainWinGetButton=null;
			_mainWinCurGameNameButton=null;
			_mainWinPrevGameButton=null;
			_mainWinNextGameButton=null;
			_mainWinGameListButton=null;
			
			if(w==null)
			{
				Engine.Log.Error("No window");
				return false;
			}

			// Stays true only if every button below is created; each button is still attempted
			// after a failure, so the successful ones remain in their fields.
			bool ret=true;
			
			//create the texbuts by texbutId, paste button in right orientation (all in relative window coords)
			_mainWinTitleButton=w.GetFirstGroup().AddButton("Title",Engine.GUI.Button.ButtonType.PushButton,
				"Back1","Upgrade your game - Get Solitaire 3D!"                     ,5,5,630,35);
			// Every AddButton call takes name, type, texbut id, text, then x, y, width, height in
			// window coordinates; the title spans 5..635 across, leaving 5 units of margin on each
			// side of the 640-wide window.
			if(_mainWinTitleButton!=null)
			{
				_mainWinTitleButton.SetFont("Main");
				_mainWinTitleButton.SetTextColour(1f,1f,1f,0.75f);
				_mainWinTitleButton.SetTextScale(1.3f,1.42f);
				_mainWinTitleButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinTitleButton.SetTextLanguageToken("Upgrade_GetGame");
			}
			else
				ret=false;
				
			// Background panel from y 50 to 435 (50+385), directly below the title, which ends at
			// 40; its text is empty and it gets no language token.
			_mainWinBgButton=w.GetFirstGroup().AddButton("Bg",Engine.GUI.Button.ButtonType.PushButton,
				"Back1",""                     ,5,50,630,385);
			if(_mainWinBgButton!=null)
			{
				_mainWinBgButton.SetFont("Main");
				_mainWinBgButton.SetTextColour(1f,1f,1f,1f);
				_mainWinBgButton.SetTextScale(1.8f,2.3f);
				_mainWinBgButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;

			// Bottom row sits at y 440..475; Later spans x 560..630, leaving 10 units at the right
			// edge.
			_mainWinDoneButton=w.GetFirstGroup().AddButton("Done",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","Later"                     ,560,445,70,25);
			if(_mainWinDoneButton!=null)
			{
				_mainWinDoneButton.SetFont("Main");
				_mainWinDoneButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinDoneButton.SetTextScale(1,1);
				_mainWinDoneButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinDoneButton.SetTextLanguageToken("Common_DoLater");
			}
			else
				ret=false;

			// Get It! spans x 465..545, 15 units left of Later.
			_mainWinGetButton=w.GetFirstGroup().AddButton("Get",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","Get It!"                     ,465,445,80,25);
			if(_mainWinGetButton!=null)
			{
				_mainWinGetButton.SetFont("Main");
				_mainWinGetButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinGetButton.SetTextScale(1,1);
				_mainWinGetButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinGetButton.SetTextLanguageToken("Common_GetIt");
			}
			else
				ret=false;

			// Current game name spans x 225..415, so it touches the "<" button ending at 225 and
			// the ">" button starting at 415.
			_mainWinCurGameNameButton=w.GetFirstGroup().AddButton("CurGameName",Engine.GUI.Button.ButtonType.PushButton,
				"Black","Current Game"                     ,225,440,190,35);
			if(_mainWinCurGameNameButton!=null)
			{
				_mainWinCurGameNameButton.SetFont("Main");
				_mainWinCurGameNameButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinCurGameNameButton.SetTextScale(1,1);
				_mainWinCurGameNameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;
				
			// "<" spans x 195..225; neither arrow gets a language token, so their literal text is
			// what is set here.
			_mainWinPrevGameButton=w.GetFirstGroup().AddButton("PrevGame",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","<"                     ,195,440,30,35);
			if(_mainWinPrevGameButton!=null)
			{
				_mainWinPrevGameButton.SetFont("Main");
				_mainWinPrevGameButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinPrevGameButton.SetTextScale(1,1);
				_mainWinPrevGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;
				
			// ">" spans x 415..445, mirroring "<" around the name field.
			_mainWinNextGameButton=w.GetFirstGroup().AddButton("NextGame",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT",">"                     ,415,440,30,35);
			if(_mainWinNextGameButton!=null)
			{
				_mainWinNextGameButton.SetFont("Main");
				_mainWinNextGameButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinNextGameButton.SetTextScale(1,1);
				_mainWinNextGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;
				
			// Game list button spans x 10..175 at y 445..470, the same vertical band as Later and
			// Get It!.
			_mainWinGameListButton=w.GetFirstGroup().AddButton("GameList",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","Full Solitaires List"                     ,10,445,165,25);
			if(_mainWinGameListButton!=null)
			{
				_mainWinGameListButton.SetFont("Main");
				_mainWinGameListButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinGameListButton.SetTextScale(1,1);
				_mainWinGameListButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinGameListButton.SetTextLanguageToken("Upgrade_SolitairesGameList");
			}
			else
				ret=false;
				
			// A single error covers any number of failed buttons; the caller cannot tell which
			// ones failed.
			if(ret==false)
			{
				Engine.Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Add the window 'MainWin' and returns it. NOTE - not all buttons are null until you use AddCollectionToDesktop
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionIPhonePortrait(Collection c)
		{
			// Same window setup as the desktop builder; only the collection layout and the button
			// builder called differ.
			_mainWinWindow=null;
			
			Engine.GUI.Window.CreateInfo wci = 
				new Engine.GUI.Window.CreateInfo{Type=Engine.GUI.Window.WindowType.Normal,X=0,Y=0,W=640,H=480,Moveable=Engine.GUI.Window.MoveableType.NotMoveable,
											  HasHideButton=false,HasExtraButton=false,HasTitleBar=false,TitleTexbutId="MWIN_TEXBUT_NONE",HideTexbutId=null,ExtraTexbutId=null,BackTexbutId="MWIN_TEXBUT_NONE",TitleFontId="MWIN_FONT_DEFAULT",
											  TitleStr=null,HideButtonStr=null,ExtraButtonStr=null,TitleLangToken=null,HideButtonLangToken=null,ExtraButtonLangToken=null};

			// Marks the collection as phone portrait, replacing the layout set in
			// AddCollectionToDesktop.
			c.SetScreenLayout(Engine.Program.Layout.PhonePortrait);
			_mainWinWindow=c.AddWindow("MainWin",wci);
			if(_mainWinWindow==null)
			{
				Engine.Log.Error("Could not add window");
				return null;
			}
			
			_mainWinWindow.SetTitleTextColour(1,1,1,1);
			_mainWinWindow.SetTitleTextScale(1,1);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);

			_mainWinWindow.SetExtraSize(0,0);
			
			//add the buttons to this window - ALL sizes and positions for layouts are inside this function
			if(AddMainWinWindowButtonsToWindowIPhonePortrait(_mainWinWindow)==false)
				Engine.Log.Error("Could not add buttons to window");

			//add a controller to the window ("this" is this class)
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}
		
		/// <summary>
		/// Phone portrait buttons: title and background fill the full 640 width, with two button
		/// rows at the bottom; the same reset-then-build rules as the desktop builder apply.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhonePortrait(Engine.GUI.Window w)
		{
			// Reset before the null-window check so a failed call leaves no stale buttons.
			_mainWinTitleButton=null;
			_mainWinBgButton=null;
			_mainWinDoneButton=null;
			_mainWinGetButton=null;
			_mainWinCurGameNameButton=null;
			_mainWinPrevGameButton=null;
			_mainWinNextGameButton=null;
			_mainWinGameListButton=null;
			
			if(w==null)
			{
				Engine.Log.Error("No window");
				return false;
			}

			bool ret=true;
			
			//create the texbuts by texbutId, paste button in right orientation (all in relative window coords)
			_mainWinTitleButton=w.GetFirstGroup().AddButton("Title",Engine.GUI.Button.ButtonType.PushButton,
				"Back1","Upgrade your game - Get Solitaire 3D!"                     ,0,0,640,45);
			if(_mainWinTitleButton!=null)
			{
				// Title spans the whole top band, y 0..45; unlike the desktop title it asks for
				// the standard height.
				_mainWinTitleButton.UseStandardHeight(true);
				_mainWinTitleButton.SetFont("Main");
				_mainWinTitleButton.SetTextColour(1f,1f,1f,0.75f);
				_mainWinTitleButton.SetTextScale(1.3f,1.42f);
				_mainWinTitleButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinTitleButton.SetTextLanguageToken("Upgrade_GetGame");
			}
			else
				ret=false;
				
			// Background runs from y 45 to 480 (45+435), reaching the window's bottom edge, and
			// uses MWIN_TEXBUT_NONE instead of the desktop builder's "Back1".
			_mainWinBgButton=w.GetFirstGroup().AddButton("Bg",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_NONE",""                     ,0,45,640,435);
			if(_mainWinBgButton!=null)
			{
				_mainWinBgButton.SetFont("Main");
				_mainWinBgButton.SetTextColour(1f,1f,1f,1f);
				_mainWinBgButton.SetTextScale(1.8f,2.3f);
				_mainWinBgButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;

			// Lower row at y 430..475: Later spans x 495..629.89, leaving about 10 units at the
			// right to match Get It!'s 10-unit left margin.
			_mainWinDoneButton=w.GetFirstGroup().AddButton("Done",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","Later"                     ,495,430,134.89f,45);
			if(_mainWinDoneButton!=null)
			{
				_mainWinDoneButton.UseStandardHeight(true);
				_mainWinDoneButton.SetFont("Main");
				_mainWinDoneButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinDoneButton.SetTextScale(1,1);
				_mainWinDoneButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinDoneButton.SetTextLanguageToken("Common_DoLater");
			}
			else
				ret=false;

			// Get It! spans x 10..145 in the lower row.
			_mainWinGetButton=w.GetFirstGroup().AddButton("Get",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","Get It!"                     ,10,430,135,45);
			if(_mainWinGetButton!=null)
			{
				_mainWinGetButton.UseStandardHeight(true);
				_mainWinGetButton.SetFont("Main");
				_mainWinGetButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinGetButton.SetTextScale(1,1);
				_mainWinGetButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinGetButton.SetTextLanguageToken("Common_GetIt");
			}
			else
				ret=false;

			// Upper row at y 385..430: the name field spans x 95..545, with 10-unit gaps to both
			// arrows.
			_mainWinCurGameNameButton=w.GetFirstGroup().AddButton("CurGameName",Engine.GUI.Button.ButtonType.PushButton,
				"Black","Current Game"                     ,95,385,450,45);
			if(_mainWinCurGameNameButton!=null)
			{
				_mainWinCurGameNameButton.UseStandardHeight(true);
				_mainWinCurGameNameButton.SetFont("Main");
				_mainWinCurGameNameButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinCurGameNameButton.SetTextScale(1,1);
				_mainWinCurGameNameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;
				
			// "<" spans x 25..85, 25 units from the left edge; ">" below mirrors it at 555..615.
			_mainWinPrevGameButton=w.GetFirstGroup().AddButton("PrevGame",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","<"                     ,25,385,60,45);
			if(_mainWinPrevGameButton!=null)
			{
				// Only the phone builders request standard width for the arrow buttons; the tablet
				// and desktop builders set it for neither.
				_mainWinPrevGameButton.UseStandardWidth(true);
				_mainWinPrevGameButton.UseStandardHeight(true);
				_mainWinPrevGameButton.SetFont("Main");
				_mainWinPrevGameButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinPrevGameButton.SetTextScale(1,1);
				_mainWinPrevGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;
				
			_mainWinNextGameButton=w.GetFirstGroup().AddButton("NextGame",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT",">"                     ,555,385,60,45);
			if(_mainWinNextGameButton!=null)
			{
				_mainWinNextGameButton.UseStandardWidth(true);
				_mainWinNextGameButton.UseStandardHeight(true);
				_mainWinNextGameButton.SetFont("Main");
				_mainWinNextGameButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinNextGameButton.SetTextScale(1,1);
				_mainWinNextGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;
				
			// Game list spans x 160..480 in the lower row, centred since (640 - 320) / 2 = 160,
			// with 15 units to Get It! and Later on either side.
			_mainWinGameListButton=w.GetFirstGroup().AddButton("GameList",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","Full Solitaires List"                     ,160,430,320,45);
			if(_mainWinGameListButton!=null)
			{
				_mainWinGameListButton.UseStandardHeight(true);
				_mainWinGameListButton.SetFont("Main");
				_mainWinGameListButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinGameListButton.SetTextScale(1,1);
				_mainWinGameListButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinGameListButton.SetTextLanguageToken("Upgrade_SolitairesGameList");
			}
			else
				ret=false;
				
			// Same single error for any failed button, as in the other builders.
			if(ret==false)
			{
				Engine.Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Add the window 'MainWin' and returns it. NOTE - not all buttons are null until you use AddCollectionToDesktop
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionIPhoneLandscape(Collection c)
		{
			_mainWinWindow=null;
			
			Engine.GUI.Window.CreateInfo wci = 
				new Engine.GUI.Window.CreateInfo{Type=Engine.GUI.Window.WindowType.Normal,X=0,Y=0,W=640,H=480,Moveable=Engine.GUI.Window.MoveableType.NotMoveable,
											  HasHideButton=false,HasExtraButton=false,HasTitleBar=false,TitleTexbutId="MWIN_TEXBUT_NONE",HideTexbutId=null,ExtraTexbutId=null,BackTexbutId="MWIN_TEXBUT_NONE",TitleFontId="MWIN_FONT_DEFAULT",
											  TitleStr=null,HideButtonStr=null,ExtraButtonStr=null,TitleLangToken=null,HideButtonLangToken=null,ExtraButtonLangToken=null};

			// Marks the collection as phone landscape, replacing the provisional layout.
			c.SetScreenLayout(Engine.Program.Layout.PhoneLandscape);
			_mainWinWindow=c.AddWindow("MainWin",wci);
			if(_mainWinWindow==null)
			{
				Engine.Log.Error("Could not add window");
				return null;
			}
			
			_mainWinWindow.SetTitleTextColour(1,1,1,1);
			_mainWinWindow.SetTitleTextScale(1,1);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0,0);
			
			//add the buttons to this window - ALL sizes and positions for layouts are inside this function
			if(AddMainWinWindowButtonsToWindowIPhoneLandscape(_mainWinWindow)==false)
				Engine.Log.Error("Could not add buttons to window");

			//add a controller to the window ("this" is this class)
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}
		
		/// <summary>
		/// Phone landscape buttons: a taller title, and one full bottom row with the game list
		/// button above it.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPhoneLandscape(Engine.GUI.Window w)
		{
			_mainWinTitleButton=null;
			_mainWinBgButton=null;
			_mainWinDoneButton=null;
			_mainWinGetButton=null;
			_mainWinCurGameNameButton=null;
			_mainWinPrevGameButton=null;
			_mainWinNextGameButton=null;
			_mainWinGameListButton=null;
			
			if(w==null)
			{
				Engine.Log.Error("No window");
				return false;
			}

			bool ret=true;
			
			//create the texbuts by texbutId, paste button in right orientation (all in relative window coords)
			_mainWinTitleButton=w.GetFirstGroup().AddButton("Title",Engine.GUI.Button.ButtonType.PushButton,
				"Back1","Upgrade your game - Get Solitaire 3D!"                     ,0,0,640,55);
			if(_mainWinTitleButton!=null)
			{
				_mainWinTitleButton.SetFont("Main");
				_mainWinTitleButton.SetTextColour(1f,1f,1f,0.75f);
				_mainWinTitleButton.SetTextScale(1.3f,1.42f);
				_mainWinTitleButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinTitleButton.SetTextLanguageToken("Upgrade_GetGame");
			}
			else
				ret=false;
				
			// Background from y 55 to 480 (55+425), directly below the 55-unit title, again with
			// MWIN_TEXBUT_NONE.
			_mainWinBgButton=w.GetFirstGroup().AddButton("Bg",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_NONE",""                     ,0,55,640,425);
			if(_mainWinBgButton!=null)
			{
				_mainWinBgButton.SetFont("Main");
				_mainWinBgButton.SetTextColour(1f,1f,1f,1f);
				_mainWinBgButton.SetTextScale(1.8f,2.3f);
				_mainWinBgButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;

			// Bottom row at y 425..475: Later spans x 540..635 and Get It! spans x 5..100, each 5
			// units from its edge.
			_mainWinDoneButton=w.GetFirstGroup().AddButton("Done",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","Later"                     ,540,425,95,50);
			if(_mainWinDoneButton!=null)
			{
				_mainWinDoneButton.UseStandardHeight(true);
				_mainWinDoneButton.SetFont("Main");
				_mainWinDoneButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinDoneButton.SetTextScale(1,1);
				_mainWinDoneButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinDoneButton.SetTextLanguageToken("Common_DoLater");
			}
			else
				ret=false;

			_mainWinGetButton=w.GetFirstGroup().AddButton("Get",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","Get It!"                     ,5,425,95,50);
			if(_mainWinGetButton!=null)
			{
				_mainWinGetButton.UseStandardHeight(true);
				_mainWinGetButton.SetFont("Main");
				_mainWinGetButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinGetButton.SetTextScale(1,1);
				_mainWinGetButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinGetButton.SetTextLanguageToken("Common_GetIt");
			}
			else
				ret=false;

			// Name field spans x 185..455 in the same row, between the arrows.
			_mainWinCurGameNameButton=w.GetFirstGroup().AddButton("CurGameName",Engine.GUI.Button.ButtonType.PushButton,
				"Black","Current Game"                     ,185,425,270,50);
			if(_mainWinCurGameNameButton!=null)
			{
				_mainWinCurGameNameButton.UseStandardHeight(true);
				_mainWinCurGameNameButton.SetFont("Main");
				_mainWinCurGameNameButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinCurGameNameButton.SetTextScale(1,1);
				_mainWinCurGameNameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;
				
			// "<" spans x 120..180, 5 units from the name field; ">" spans 460..520 on the other
			// side.
			_mainWinPrevGameButton=w.GetFirstGroup().AddButton("PrevGame",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","<"                     ,120,425,60,50);
			if(_mainWinPrevGameButton!=null)
			{
				_mainWinPrevGameButton.UseStandardWidth(true);
				_mainWinPrevGameButton.UseStandardHeight(true);
				_mainWinPrevGameButton.SetFont("Main");
				_mainWinPrevGameButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinPrevGameButton.SetTextScale(1,1);
				_mainWinPrevGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;
				
			_mainWinNextGameButton=w.GetFirstGroup().AddButton("NextGame",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT",">"                     ,460,425,60,50);
			if(_mainWinNextGameButton!=null)
			{
				_mainWinNextGameButton.UseStandardWidth(true);
				_mainWinNextGameButton.UseStandardHeight(true);
				_mainWinNextGameButton.SetFont("Main");
				_mainWinNextGameButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinNextGameButton.SetTextScale(1,1);
				_mainWinNextGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;
				
			// Game list sits above the bottom row at y 375..425, centred since (640 - 295) / 2 =
			// 172.5.
			_mainWinGameListButton=w.GetFirstGroup().AddButton("GameList",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","Full Solitaires List"                     ,172.5f,375,295,50);
			if(_mainWinGameListButton!=null)
			{
				_mainWinGameListButton.UseStandardHeight(true);
				_mainWinGameListButton.SetFont("Main");
				_mainWinGameListButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinGameListButton.SetTextScale(1,1);
				_mainWinGameListButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinGameListButton.SetTextLanguageToken("Upgrade_SolitairesGameList");
			}
			else
				ret=false;
				
			if(ret==false)
			{
				Engine.Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Add the window 'MainWin' and returns it. NOTE - not all buttons are null until you use AddCollectionToDesktop
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionIPadPortrait(Collection c)
		{
			_mainWinWindow=null;
			
			Engine.GUI.Window.CreateInfo wci = 
				new Engine.GUI.Window.CreateInfo{Type=Engine.GUI.Window.WindowType.Normal,X=0,Y=0,W=640,H=480,Moveable=Engine.GUI.Window.MoveableType.NotMoveable,
											  HasHideButton=false,HasExtraButton=false,HasTitleBar=false,TitleTexbutId="MWIN_TEXBUT_NONE",HideTexbutId=null,ExtraTexbutId=null,BackTexbutId="MWIN_TEXBUT_NONE",TitleFontId="MWIN_FONT_DEFAULT",
											  TitleStr=null,HideButtonStr=null,ExtraButtonStr=null,TitleLangToken=null,HideButtonLangToken=null,ExtraButtonLangToken=null};

			// Marks the collection as tablet portrait, replacing the provisional layout.
			c.SetScreenLayout(Engine.Program.Layout.TabletPortrait);
			_mainWinWindow=c.AddWindow("MainWin",wci);
			if(_mainWinWindow==null)
			{
				Engine.Log.Error("Could not add window");
				return null;
			}
			
			_mainWinWindow.SetTitleTextColour(1,1,1,1);
			_mainWinWindow.SetTitleTextScale(1,1);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0,0);
			
			//add the buttons to this window - ALL sizes and positions for layouts are inside this function
			if(AddMainWinWindowButtonsToWindowIPadPortrait(_mainWinWindow)==false)
				Engine.Log.Error("Could not add buttons to window");

			//add a controller to the window ("this" is this class)
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}
		
		/// <summary>
		/// Tablet portrait buttons: an inset title and panel with roughly 29.6-unit side margins,
		/// plus a row of smaller 30-unit-high buttons at the bottom.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadPortrait(Engine.GUI.Window w)
		{
			_mainWinTitleButton=null;
			_mainWinBgButton=null;
			_mainWinDoneButton=null;
			_mainWinGetButton=null;
			_mainWinCurGameNameButton=null;
			_mainWinPrevGameButton=null;
			_mainWinNextGameButton=null;
			_mainWinGameListButton=null;
			
			if(w==null)
			{
				Engine.Log.Error("No window");
				return false;
			}

			bool ret=true;
			
			//create the texbuts by texbutId, paste button in right orientation (all in relative window coords)
			_mainWinTitleButton=w.GetFirstGroup().AddButton("Title",Engine.GUI.Button.ButtonType.PushButton,
				"Back1","Upgrade your game - Get Solitaire 3D!"                     ,29.57f,11.74f,580.85f,50);
			if(_mainWinTitleButton!=null)
			{
				_mainWinTitleButton.SetFont("Main");
				_mainWinTitleButton.SetTextColour(1f,1f,1f,0.75f);
				_mainWinTitleButton.SetTextScale(1.3f,1.42f);
				_mainWinTitleButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinTitleButton.SetTextLanguageToken("Upgrade_GetGame");
			}
			else
				ret=false;
				
			// Panel spans x 29.57..610.42 and y 64.89..427.32, under the title which ends at
			// 61.74; like the desktop builder it uses "Back1".
			_mainWinBgButton=w.GetFirstGroup().AddButton("Bg",Engine.GUI.Button.ButtonType.PushButton,
				"Back1",""                     ,29.57f,64.89f,580.85f,362.43f);
			if(_mainWinBgButton!=null)
			{
				_mainWinBgButton.SetFont("Main");
				_mainWinBgButton.SetTextColour(1f,1f,1f,1f);
				_mainWinBgButton.SetTextScale(1.8f,2.3f);
				_mainWinBgButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;

			// Bottom row at y 437.91..467.91: Later spans x 489.83..609.72, ending near the
			// panel's right edge.
			_mainWinDoneButton=w.GetFirstGroup().AddButton("Done",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","Later"                     ,489.83f,437.91f,119.89f,30);
			if(_mainWinDoneButton!=null)
			{
				_mainWinDoneButton.UseStandardHeight(true);
				_mainWinDoneButton.SetFont("Main");
				_mainWinDoneButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinDoneButton.SetTextScale(1,1);
				_mainWinDoneButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinDoneButton.SetTextLanguageToken("Common_DoLater");
			}
			else
				ret=false;

			_mainWinGetButton=w.GetFirstGroup().AddButton("Get",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","Get It!"                     ,29.57f,437.91f,119.89f,30);
			if(_mainWinGetButton!=null)
			{
				_mainWinGetButton.UseStandardHeight(true);
				_mainWinGetButton.SetFont("Main");
				_mainWinGetButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinGetButton.SetTextScale(1,1);
				_mainWinGetButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinGetButton.SetTextLanguageToken("Common_GetIt");
			}
			else
				ret=false;

			// Name field spans x 205..435; "<" at 180..210 and ">" at 430..460 overlap its ends by
			// 5 units each.
			_mainWinCurGameNameButton=w.GetFirstGroup().AddButton("CurGameName",Engine.GUI.Button.ButtonType.PushButton,
				"Black","Current Game"                     ,205,437.91f,230,30);
			if(_mainWinCurGameNameButton!=null)
			{
				_mainWinCurGameNameButton.UseStandardHeight(true);
				_mainWinCurGameNameButton.SetFont("Main");
				_mainWinCurGameNameButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinCurGameNameButton.SetTextScale(1,1);
				_mainWinCurGameNameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;
				
			// Unlike the phone builders, the tablet arrows ask only for standard height, not
			// standard width.
			_mainWinPrevGameButton=w.GetFirstGroup().AddButton("PrevGame",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","<"                     ,180,437.91f,30,30);
			if(_mainWinPrevGameButton!=null)
			{
				_mainWinPrevGameButton.UseStandardHeight(true);
				_mainWinPrevGameButton.SetFont("Main");
				_mainWinPrevGameButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinPrevGameButton.SetTextScale(1,1);
				_mainWinPrevGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;
				
			_mainWinNextGameButton=w.GetFirstGroup().AddButton("NextGame",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT",">"                     ,430,437.91f,30,30);
			if(_mainWinNextGameButton!=null)
			{
				_mainWinNextGameButton.UseStandardHeight(true);
				_mainWinNextGameButton.SetFont("Main");
				_mainWinNextGameButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinNextGameButton.SetTextScale(1,1);
				_mainWinNextGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;
				
			// Game list spans x 167.5..472.5 at y 391..421, centred since (640 - 305) / 2 = 167.5,
			// inside the panel's lower part.
			_mainWinGameListButton=w.GetFirstGroup().AddButton("GameList",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","Full Solitaires List"                     ,167.5f,391,305,30);
			if(_mainWinGameListButton!=null)
			{
				_mainWinGameListButton.UseStandardHeight(true);
				_mainWinGameListButton.SetFont("Main");
				_mainWinGameListButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinGameListButton.SetTextScale(1,1);
				_mainWinGameListButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinGameListButton.SetTextLanguageToken("Upgrade_SolitairesGameList");
			}
			else
				ret=false;
				
			if(ret==false)
			{
				Engine.Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Add the window 'MainWin' and returns it. NOTE - not all buttons are null until you use AddCollectionToDesktop
		/// </summary>
		public Engine.GUI.Window AddMainWinWindowToCollectionIPadLandscape(Collection c)
		{
			_mainWinWindow=null;
			
			Engine.GUI.Window.CreateInfo wci = 
				new Engine.GUI.Window.CreateInfo{Type=Engine.GUI.Window.WindowType.Normal,X=0,Y=0,W=640,H=480,Moveable=Engine.GUI.Window.MoveableType.NotMoveable,
											  HasHideButton=false,HasExtraButton=false,HasTitleBar=false,TitleTexbutId="MWIN_TEXBUT_NONE",HideTexbutId=null,ExtraTexbutId=null,BackTexbutId="MWIN_TEXBUT_NONE",TitleFontId="MWIN_FONT_DEFAULT",
											  TitleStr=null,HideButtonStr=null,ExtraButtonStr=null,TitleLangToken=null,HideButtonLangToken=null,ExtraButtonLangToken=null};

			// Marks the collection as tablet landscape, replacing the provisional layout.
			c.SetScreenLayout(Engine.Program.Layout.TabletLandscape);
			_mainWinWindow=c.AddWindow("MainWin",wci);
			if(_mainWinWindow==null)
			{
				Engine.Log.Error("Could not add window");
				return null;
			}
			
			_mainWinWindow.SetTitleTextColour(1,1,1,1);
			_mainWinWindow.SetTitleTextScale(1,1);
			_mainWinWindow.SetTitleTextAlign(Engine.Font.TextAlign.Left);
			_mainWinWindow.SetExtraSize(0,0);
			
			//add the buttons to this window - ALL sizes and positions for layouts are inside this function
			if(AddMainWinWindowButtonsToWindowIPadLandscape(_mainWinWindow)==false)
				Engine.Log.Error("Could not add buttons to window");

			//add a controller to the window ("this" is this class)
			_mainWinWindow.SetController(this);
			return _mainWinWindow;
		}
		
		/// <summary>
		/// Tablet landscape buttons: same title as tablet portrait, a shorter panel, and bottom
		/// controls at slightly different heights.
		/// </summary>
		public bool AddMainWinWindowButtonsToWindowIPadLandscape(Engine.GUI.Window w)
		{
			_mainWinTitleButton=null;
			_mainWinBgButton=null;
			_mainWinDoneButton=null;
			_mainWinGetButton=null;
			_mainWinCurGameNameButton=null;
			_mainWinPrevGameButton=null;
			_mainWinNextGameButton=null;
			_mainWinGameListButton=null;
			
			if(w==null)
			{
				Engine.Log.Error("No window");
				return false;
			}

			bool ret=true;
			
			//create the texbuts by texbutId, paste button in right orientation (all in relative window coords)
			_mainWinTitleButton=w.GetFirstGroup().AddButton("Title",Engine.GUI.Button.ButtonType.PushButton,
				"Back1","Upgrade your game - Get Solitaire 3D!"                     ,29.57f,11.74f,580.85f,50);
			if(_mainWinTitleButton!=null)
			{
				_mainWinTitleButton.SetFont("Main");
				_mainWinTitleButton.SetTextColour(1f,1f,1f,0.75f);
				_mainWinTitleButton.SetTextScale(1.3f,1.42f);
				_mainWinTitleButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinTitleButton.SetTextLanguageToken("Upgrade_GetGame");
			}
			else
				ret=false;
				
			// Panel ends at y 415.32 (64.89 + 350.43), 12 units higher than in tablet portrait.
			_mainWinBgButton=w.GetFirstGroup().AddButton("Bg",Engine.GUI.Button.ButtonType.PushButton,
				"Back1",""                     ,29.57f,64.89f,580.85f,350.43f);
			if(_mainWinBgButton!=null)
			{
				_mainWinBgButton.SetFont("Main");
				_mainWinBgButton.SetTextColour(1f,1f,1f,1f);
				_mainWinBgButton.SetTextScale(1.8f,2.3f);
				_mainWinBgButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;

			// Later spans x 509.72..609.72 and y 422.72..457.72; Get It! below starts about one
			// unit lower, at 423.84.
			_mainWinDoneButton=w.GetFirstGroup().AddButton("Done",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","Later"                     ,509.72f,422.72f,100,35);
			if(_mainWinDoneButton!=null)
			{
				_mainWinDoneButton.UseStandardHeight(true);
				_mainWinDoneButton.SetFont("Main");
				_mainWinDoneButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinDoneButton.SetTextScale(1,1);
				_mainWinDoneButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinDoneButton.SetTextLanguageToken("Common_DoLater");
			}
			else
				ret=false;

			// Get It! spans x 29.57..129.57, aligned with the panel's left edge.
			_mainWinGetButton=w.GetFirstGroup().AddButton("Get",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","Get It!"                     ,29.57f,423.84f,100,35);
			if(_mainWinGetButton!=null)
			{
				_mainWinGetButton.UseStandardHeight(true);
				_mainWinGetButton.SetFont("Main");
				_mainWinGetButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinGetButton.SetTextScale(1,1);
				_mainWinGetButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinGetButton.SetTextLanguageToken("Common_GetIt");
			}
			else
				ret=false;

			// Name field and arrows sit lower than Later and Get It!, at y 440..475, with the same
			// x spans as tablet portrait.
			_mainWinCurGameNameButton=w.GetFirstGroup().AddButton("CurGameName",Engine.GUI.Button.ButtonType.PushButton,
				"Black","Current Game"                     ,205,440,230,35);
			if(_mainWinCurGameNameButton!=null)
			{
				_mainWinCurGameNameButton.UseStandardHeight(true);
				_mainWinCurGameNameButton.SetFont("Main");
				_mainWinCurGameNameButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinCurGameNameButton.SetTextScale(1,1);
				_mainWinCurGameNameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;
				
			_mainWinPrevGameButton=w.GetFirstGroup().AddButton("PrevGame",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","<"                     ,180,440,30,35);
			if(_mainWinPrevGameButton!=null)
			{
				_mainWinPrevGameButton.UseStandardHeight(true);
				_mainWinPrevGameButton.SetFont("Main");
				_mainWinPrevGameButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinPrevGameButton.SetTextScale(1,1);
				_mainWinPrevGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;
				
			_mainWinNextGameButton=w.GetFirstGroup().AddButton("NextGame",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT",">"                     ,430,440,30,35);
			if(_mainWinNextGameButton!=null)
			{
				_mainWinNextGameButton.UseStandardHeight(true);
				_mainWinNextGameButton.SetFont("Main");
				_mainWinNextGameButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinNextGameButton.SetTextScale(1,1);
				_mainWinNextGameButton.SetTextAlign(Engine.Font.TextAlign.Center);
			}
			else
				ret=false;
				
			// Game list spans x 215..425 at y 375..410, centred since (640 - 210) / 2 = 215,
			// inside the panel's vertical span.
			_mainWinGameListButton=w.GetFirstGroup().AddButton("GameList",Engine.GUI.Button.ButtonType.PushButton,
				"MWIN_TEXBUT_DEFAULT","Full Solitaires List"                     ,215,375,210,35);
			if(_mainWinGameListButton!=null)
			{
				_mainWinGameListButton.UseStandardHeight(true);
				_mainWinGameListButton.SetFont("Main");
				_mainWinGameListButton.SetTextColour(1f,1f,1f,0.7f);
				_mainWinGameListButton.SetTextScale(1,1);
				_mainWinGameListButton.SetTextAlign(Engine.Font.TextAlign.Center);
				_mainWinGameListButton.SetTextLanguageToken("Upgrade_SolitairesGameList");
			}
			else
				ret=false;
				
			if(ret==false)
			{
				Engine.Log.Error("Could not add button(s) to window");
				return false;
			}

			return true;
		}

		//call this in construction to clear all variables for the class
		public override void RemoveVars()
		{
			// Clears only the UI references; _program and _mwin are left alone, which is why the
			// constructors clear _program on their own.
			_collection=null;
			//the window for this collection
			_mainWinWindow=null;

			//the text button that is drawn at the top of the window
			_mainWinTitleButton=null;
			
			//the text button that is drawn at the center of the window
			_mainWinBgButton=null;

			//the later button
			_mainWinDoneButton=null;
				
			//the get it button
			_mainWinGetButton=null;
				
			//the text that is between the previous game button and the next game button
			_mainWinCurGameNameButton=null;

			//the "<" (previous game) button
			_mainWinPrevGameButton=null;

			//the ">" (next game) button
			_mainWinNextGameButton=null;
				
			//the button that is called Full Solitaires List
			_mainWinGameListButton=null;
		}
	}
}

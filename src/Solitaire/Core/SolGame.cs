using System.Globalization;

using Engine;
using Engine.GUI;
using static Engine.Input;
using Microsoft.Xna.Framework;

using CardsCore;

using Solitaire.GUI;

namespace Solitaire.Core
{
// SolGame - the game container, holding basically everything that would usually be stored in a game - not much really remains

public class SolGame
{
	private bool _needToReloadSounds;
// If we go from 3d to 2d or vice-versa (e.g. game over screen for Pok), the near/far planes for the projection is a bit different - this affects some stuff
// so check this and set all that stuff again straight away
private bool _lastForGameOver;
internal Program _program; // the base program class that actually runs the game
private string _name; // name of this program, can be duplicated per instance
private int _gameNum; // which instance is this - used for getting user folder
private BrasaRix.Modules.Modules _modules; // the non-game specific stuff, not based on Engine.Modules, but MutliEngine.Modules
private Engine.GUI.MWin _mwin; // the main GUI class
private SolScreens _screens; // class to load/manager screens
private BrasaRix.Modules.User _user; // class containing stuff about users
private Options _options; // user/game options
internal CardsCore.Cards _cards; // the playing cards class - everything else made from this
internal BrasaRix.Cards.GUI.LoadCards _loadCards; // class for loading cards - also has decks
internal BrasaRix.Cards.GUI.Decks _decks; // deck class - has decks for desktop version
private GenClass _gen; // the main game class - contains games, saving/loading
private SolCards _solCards; // class for dealing with cards
private SolGameMenu _gameMenu; // class for the menu class on the right hand side of the board
private SolGameTime _gameTime; // class for counting time for playing
private Tutorials _tutorials; // class for dealing with tutorials
private TutPlay _tutPlay; // class for dealing with gameplay for tutorials
private SolScores _scores; // class for dealing with internet highscores
private Stats _stats; // class for dealing with user stats
private SolAwards _awards; // class for awards
private BrasaRix.Modules.Cameras _cameras; // class container cameras
private BrasaRix.Modules.Sets _sets; // set container (in solitaire, this just has it for the grass texture actually)
private SolMisc _misc; // the miscallaneous drawing/etc class - deals with the board
private Effects _effects; // the effects class - does effects, like quad, image change fergie fade
private Anim _anim; // class for managing card anmimations for playing
private AnimGameOver _ago; // class for animation game over
private AnimPlayer _animPlayer; // class for playing back animation files
private SolViewport _viewport; // class for managing the in-game screen layout of the menu bar/statsbar/cardarea, etc
private Videos _videos; // video manager/player
private SolSound _sound; // sound playing/loading
private SolGame.GameState _gameState;
private sbyte _haveToGenTexs;
private bool _pauseCalledFromAppInactive;
private BrasaRix.Battery _battery;
private bool _gmbpShowedMenu;
private sbyte _gmbpWentToOptionsScreen;
public BrasaRix.Modules.GUI.SetsCC _setsCC; // set up class - has callbacks to other things
public Solitaire.GUI.InGameCC _inGameCC; // ingame menu bar
public Engine.Texture _scoreBgTex; // the background texture that the game scores background are drawn at - this is shared, as 2 main images are all that exist, having one per game would be madness
public Engine.Texture _menuBarTex; // menu bar bg (for mobile versions)
public Engine.Texture _menuBarHighTex; // menu bar highlight (for mobile versions)
bool _addedResToLogfile; // only add it once
// mouse stuff
Microsoft.Xna.Framework.Vector2 _mousePosRaw; // mouse position - (0, 0) would be if the mouse was in the very top-left of the view
Microsoft.Xna.Framework.Vector2 _mousePosScreen; // mouse position - (0, 0) would be if the mouse was in the very top-left of the view, except takes into consideration the screen resolution
Microsoft.Xna.Framework.Vector2 _mousePos; // mouse position - (0, 0) would be in the normal solitaire game area
sbyte _mouseMovedDuringPress;
Microsoft.Xna.Framework.Vector2 _mousePressPos;
double _mousePressTime;
// Used to detect double taps on a card on mobile
bool _ignoreNextMouseUp; // used to detect if the last input was a double tap pressed, and thus we need to ignore this one to not move the card 
double _lastPressedTime; // used to detect double clicks
// stuff for detecting if touch input is on or off for ontap presses
// a bug was caused by a double event being sent when a touch down and up were pressed - I think with was for the main menu
// where dragging starts when the mouse goes down, which would then mean when it comes back up again it gets passed to OnTapPressed as the button
// never went down - as such I added the stuff below to detect if touch mode is on or off (the last 2 event types used on mobile)
// and when a touch down event gets pressed we don't allow mouse pressed callbacks until touch up is detected
System.DateTime? _touchInputTime;

const double DOUBLE_CLICK_TIME = 0.3;

// Called in 2d before Init3d
// Stage 1, Create Graphics
public bool CreateGraphics()
{
	if( !_mwin.CreateGraphics() )
		return( false );
	CreateMenuGraphics();
	_effects.CreateGraphics();
	_tutorials.CreateGraphics();
	_awards.GetAwards().CreateGraphics();
	//
	if( !_scoreBgTex.Load( "Content/Solitaire/Misc/ScoreBg.jpg", false, Texture.AlphaType.FromFileOrFull ) )
	{
		Log.Error( "Could not load score bg texture" );
		return( false );
	}
	if( Platform.IsMobile() )
	{
		LoadInGameMenuBarAndHighlightTextures();
	}
	//
	_ago.CreateGraphics();
	_screens.CreateGraphics();
    _battery?.CreateGraphics();
	if( _gameState == SolGame.GameState.UserMenus || _mwin.GetCurrentScreen() == SolScreens.MainScreenId )
	{
		_screens.GetMainCC().CreateGraphics();
	}
	// User graphics are only rebuilt if a user was already loaded, for example when the graphics
	// device is recreated. On a first start they are made later in AfterUserCreatedOrLoaded.
	if( _user != null && _user.IsLoaded )
	{
		if( !CreateUserGraphics() )
			return( false );
		AfterCreateGraphics();
	}
	// After DestroyGraphics, the full sound set is reloaded. On first creation only the GUI sounds
	// are loaded here, because game sounds come later with the user.
	if( _needToReloadSounds )
	{
		ReloadSounds();
	}
	else
	{
		_sound.LoadGUISounds();
	}
	return( true );
}

public void ReloadSounds()
{
	// Exit(true) also starts game-over music, as the existing comment says. LoadSounds then
	// replaces everything that was loaded.
	_sound.Exit( true ); // this actually starts game over music
	_sound.LoadSounds();
	_sound.LoadGUISounds();
	_needToReloadSounds = false;
}

public void LoadInGameMenuBarAndHighlightTextures()
{
	if( !Engine.Platform.IsMobile() )
		return;
	// Old textures are destroyed before loading, because this runs again after every orientation
	// change.
	if( _menuBarTex != null )
	{
		_menuBarTex.Destroy();
		_menuBarTex = null;
	}
	if( _menuBarHighTex != null )
	{
		_menuBarHighTex.Destroy();
		_menuBarHighTex = null;
	}
	_menuBarTex = new Texture( _program );
	// Tablets use the T1 bar in portrait and the T2 bar in landscape. Phones use N in portrait and
	// T1 in landscape, so a landscape phone and a portrait tablet share the same image.
	if( Engine.Platform.IsTablet() )
	{
		if( _program.IsOrientationPortraitOrPortraitUpsideDown() )
		{
			_menuBarTex.Load( "Content/Solitaire/Menus/MenuBar2_T1.jpg", false, Texture.AlphaType.FromFileOrFull );
		}
		else
		{
			_menuBarTex.Load( "Content/Solitaire/Menus/MenuBar2_T2.jpg", false, Texture.AlphaType.FromFileOrFull );
		}
	}
	else
	{
		if( _program.IsOrientationPortraitOrPortraitUpsideDown() )
		{
			_menuBarTex.Load( "Content/Solitaire/Menus/MenuBar2_N.jpg", false, Texture.AlphaType.FromFileOrFull );
		}
		else
		{
			_menuBarTex.Load( "Content/Solitaire/Menus/MenuBar2_T1.jpg", false, Texture.AlphaType.FromFileOrFull );
		}
	}
	// If a load fails, the field is set back to null, so drawing code has to allow for a missing
	// bar.
	if( _menuBarTex.IsOk() )
	{
		_menuBarTex.SetPosition( 0.0f, 0.0f, 640.0f, 45.0f ); // magic number, but seems to work out fine
	}
	else
	{
		_menuBarTex.Destroy();
		_menuBarTex = null;
	}
	_menuBarHighTex = new Texture( _program );
	if( Engine.Platform.IsTablet() )
	{
		_menuBarHighTex.Load( "Content/Solitaire/Menus/Highlight_HD.png", true, Texture.AlphaType.FromFile );
	}
	else
	{
	_menuBarHighTex.Load( "Content/Solitaire/Menus/Highlight.png", true, Texture.AlphaType.FromFile );
	}
	if( _menuBarHighTex.IsOk() )
	{
		_menuBarHighTex.SetPosition( 0.0f, 0.0f, 640.0f, 45.0f ); // magic number, but seems to work out fine
	}
	else
	{
		_menuBarHighTex.Destroy();
		_menuBarHighTex = null;
	}
}

public bool CreateMenuGraphics()
{
	bool isMobile = Engine.Platform.IsMobile();
	return( true );
}

public void DestroyMenuGraphics()
{
}

public bool CreateUserGraphics()
{
	if( _user == null || !_user.IsLoaded )
		return( true );
	int tickVar = 0;
	bool? result = true;
	do
	{
		// Stages run one per call of CreateUserGraphicsPart until it returns false (failure) or
		// null (past the last stage). Any stage can be run again by a caller that splits loading
		// over several frames.
		result = CreateUserGraphicsPart( tickVar, true );
		tickVar += 1;
	} while( result != null && result.Value != false );
	// Only a false result means failure. A null result is the normal end of the loop.
	if( result != null && !result.Value )
	{
		Log.Error( "Could not create user graphics." );
		if( _program != null )
		{
			_program.Exit();
		}
		return( false );
	}
	return( true );
}

public bool? CreateUserGraphicsPart( int tickVar, bool showLoading )
{
	// Stage 0 resets the pending flag. Stage 1 checks whether the desktop deck textures need
	// generating. Stage 2 generates them. Stages 3 to 72 load the 70 card graphic parts in turn
	// (tickVar − 3 gives 0 to 69). Stages 73 and 74 do nothing. Any stage past 74 returns null to
	// end the loop.
	if( tickVar == 0 )
	{
		// reset
		_haveToGenTexs = 0;
	}
	else if( tickVar == 1 )
	{
		if( Engine.Platform.IsMobile() == false )
		{
			_haveToGenTexs = _loadCards.GenerateDeckIfNeeded( true, 0, true );
			// A negative result from the check (not set up, or failed) still leads to a generation
			// attempt in stage 2. Stage 2 is where a real failure is reported.
			if( _haveToGenTexs < 0 )
			{
				// if -1, the decks are just not available/set-up/etc, so generate them
				// if -2, then a failure occured
				_haveToGenTexs = 1;
			}
		}
	}
	else if( tickVar == 2 )
	{
		if( _haveToGenTexs > 0 )
		{
			if( _loadCards.GenerateDeckIfNeeded( false, 0, true ) < 0 )
			{
				Log.Error( "Could not generate deck" );
				return( false );
			}
			_haveToGenTexs = 0;
		}
	}
	else if( tickVar >= 3 && tickVar < 3 + 70 ) // crude, but works
	{
		if( _solCards.CreateGraphics( tickVar - 3 ) == false )
		{
			Log.Error( "Could not load cards [" + ( tickVar - 3 ).ToString() + "]" );
			return( false );
		}
	}
	else if( tickVar == 3 + 70 || tickVar == 3 + 70 + 1 ) // extra for the highlights for the cards
	{
		// nothing
	}
	else
	{
		return( null );
	}
	return( true );
}

public void AfterCreateGraphics()
{
	UpdatePerspectiveNearAndFarPlanes( null );
	GetCameras()?.SetView( -1, null );
	CameraChanged( false );
	_screens.GetModulesScreens().GetSetsCC( false ).UpdateBgTex();
	PostResolutionChange( true ); // I think this is good here, but the game scores background thing is also updated which it wasn't before
}

/// <summary>
/// A null argument reuses the last choice. Game over for the poker games is drawn in 2d and needs a
/// much wider depth range (0.001 to 1000) than normal play (10 to 300). The view is reset
/// afterwards so the new planes take effect.
/// </summary>
public void UpdatePerspectiveNearAndFarPlanes( bool? forGameOver )
{
	if( forGameOver == null )
	{
		forGameOver = _lastForGameOver;
	}
	if( forGameOver.Value == true ) // for Pok, since we have to use 2d for game over
	{
        _program._graphics.SetPerspectiveNearAndFarPlanes( 0.001f, 1000.0f, true );
	}
	else
	{
        _program._graphics.SetPerspectiveNearAndFarPlanes( 10.0f, 300.0f, true );
	}
	_lastForGameOver = forGameOver.Value;
	GetCameras()?.SetView( -1, default( float? ) );
}

/// <summary>
/// Destroy game object Graphics
/// </summary>
public void DestroyGraphics()
{
	// A game in progress is saved before the graphics go away, because its state can't be rebuilt
	// from the textures later.
	if( _gameState == SolGame.GameState.Playing )
	{
		_gen.SaveCurrentGame();
	}
	_screens.DestroyGraphics();
	_battery?.DestroyGraphics();
	_tutorials.DestroyGraphics();
	_awards.GetAwards().DestroyGraphics();
	if( _menuBarTex != null )
	{
		_menuBarTex.Destroy();
		_menuBarTex = null;
	}
	if( _menuBarHighTex != null )
	{
		_menuBarHighTex.Destroy();
		_menuBarHighTex = null;
	}
	_scoreBgTex.Destroy();
	_mwin.DestroyGraphics();
	DestroyMenuGraphics();
	DestroyUserGraphics();
	_ago.DestroyGraphics();
	_effects.DestroyGraphics();
	// This must stay after the card textures are unloaded, because card play uses sounds. The next
	// CreateGraphics call then reloads every sound rather than only the GUI sounds.
	_needToReloadSounds = true; // need to do this after the card texture data has been unloaded else loaded sounds can get screwed up (since playing cards uses sounds !)
}

/// <summary>
/// Destroy the user's graphics
/// </summary>
public void DestroyUserGraphics()
{
	_sets.BoardDestroyGraphics();
	_solCards.DestroyGraphics();
	// The menu card group is dropped and rebuilt on the next RenderForMenus call with the current
	// card textures.
	_cardGroupForMenus = null;
}

private bool _afterUserCreatedOrLoadedFirstCall = true;

/// <summary>
/// Helpers are made in dependency order. The cards object comes before LoadCards, Decks and
/// SolCards, which keep references to it. The screens must exist before the set-up screen and
/// in-game bar are taken from them.
/// </summary>
public SolGame( Program program, BrasaRix.Modules.Modules modules, string gameName, int gameNum )
{
	Log.Assert( program != null, "no program" );
	_program = program;
	Log.Assert( modules != null, "no modules" );
	_modules = modules;
	if( gameName != null )
	{
		_name = gameName;
	}
	else
	{
		_name = "Game";
	}
	_gameNum = gameNum;
	SetGameState( SolGame.GameState.Unset ); // means nothing has been set yet
	_mwin = new Engine.GUI.MWin( _program );
	_cards = new CardsCore.Cards( _program );
	_loadCards = new BrasaRix.Cards.GUI.LoadCards( _program, _modules, _cards, true );
	_gen = new GenClass( this );
	// This is for the desktop version only
	// The mobile port has it's decks implemented differently, and they don't use this
	_decks = new BrasaRix.Cards.GUI.Decks( _program, _modules, _cards, _loadCards, _gen.DoesCurrentGameUseFourColours );
	_solCards = new SolCards( this ); // Should be created after the cards class - and since we pass references, not as good a solution if like in the basic template where we set all to null first, then set created ones to real
	_awards = new SolAwards( this );
	_screens = new SolScreens( _program, _modules, this, _mwin );
	_gameMenu = new SolGameMenu( this );
	_gameTime = new SolGameTime( this );
	_tutorials = new Tutorials( this );
	_tutPlay = new TutPlay( this );
	_scores = new SolScores( this );
	_stats = new Stats( this );
	_cameras = new BrasaRix.Modules.Cameras( _program, SolCameras.SetDefaultOptionsCB );
	_sets = new BrasaRix.Modules.Sets( _program, "Solitaire" );
	_misc = new SolMisc( this );
	_effects = new Effects( this );
	_anim = new Anim( this );
	_ago = new AnimGameOver( this );
	_animPlayer = new AnimPlayer( this );
	_viewport = new SolViewport( this );
	_videos = new Videos( this );
	_sound = new SolSound( this );
	//
	_setsCC = _screens.GetModulesScreens().GetSetsCC( false );
	_inGameCC = _screens.GetInGameCC();
	_cards.SetIncludeMobileDeckCB( IncludeMobileCardDecksCB );
	_scoreBgTex = new Texture( _program );
	_menuBarTex = null; // set up in CreateGraphics
	_menuBarHighTex = null; // set up in CreateGraphics
	_battery = new BrasaRix.Battery( _program );
}

/// <summary>
/// Get program object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public Program GetProgram()
{
	return( _program );
}

/// <summary>
/// Get modules object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public BrasaRix.Modules.Modules GetModules()
{
	return( _modules );
}

/// <summary>
/// Get resolution class
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public BrasaRix.Modules.Resolution GetResolution( bool canBeNull = false )
{
	Log.Assert( canBeNull == true || ( _modules != null && _modules.Resolution != null ), "" );
	if( _modules == null || _modules.Resolution == null )
		return( null );
	return( _modules.Resolution );
}

/// <summary>
/// Get resolution settings
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public ref BrasaRix.Modules.Resolution.ResolutionSettings GetResolutionSettings()
{
	Log.Assert( _modules != null && _modules.Resolution != null, "" );
	return ref _modules.Resolution.Settings;
}

/// <summary>
/// Get user info
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public BrasaRix.Modules.User GetUser( bool canBeNull = false )
{
	Log.Assert( canBeNull == true || _user != null, "" );
	return( _user );
}

/// <summary>
/// Returns true if a user has been loaded
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public bool IsUserLoaded()
{
	if( _user == null || _user.IsLoaded == false )
		return( false );
	return( true );
}

/// <summary>
/// Get game options object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public Options GetOptions( bool canBeNull = false )
{
	Log.Assert( canBeNull == true || _options != null, "" );
	return( _options );
}

/// <summary>
/// Get user options for game
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public Options.SolUserOptions GetUserOptions( bool canBeNull = false )
{
	Log.Assert( canBeNull == true || _options != null, "" );
	if( _options == null )
		return( null );
	return( _options.GetOptions() );
}

/// <summary>
/// Get user options extra data for game
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public Options.UserExtraData GetUserExtraData( bool canBeNull = false )
{
	Log.Assert( canBeNull == true || _options != null, "" );
	if( _options == null )
		return( null );
	return( _options.GetUserExtraData( false ) );
}

/// <summary>
/// Get user favs for game
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public Options.UserFavs GetUserFavs( bool canBeNull = false )
{
	Log.Assert( canBeNull == true || _options != null, "" );
	if( _options == null )
		return( null );
	return( _options.GetFavs() );
}

/// <summary>
/// Get main MWin object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public Engine.GUI.MWin GetMWin( bool canBeNull = false )
{
	Log.Assert( canBeNull == true || _mwin != null, "" );
	return( _mwin );
}

/// <summary>
/// Get screens object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public SolScreens GetScreens( bool canBeNull = false )
{
	Log.Assert( _screens != null, "" );
	return( _screens );
}

/// <summary>
/// Get cards object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public CardsCore.Cards GetCards()
{
	return( _cards );
}

/// <summary>
/// Get load cards object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public BrasaRix.Cards.GUI.LoadCards GetLoadCards()
{
	return( _loadCards );
}

/// <summary>
/// Get decks object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public BrasaRix.Cards.GUI.Decks GetDecks()
{
	return( _decks );
}

/// <summary>
/// Get mouse position
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public ref Microsoft.Xna.Framework.Vector2 GetMousePos()
{
	return ref _mousePos;
}

/// <summary>
/// Get game name
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public string GetGameName()
{
	return( _name );
}

/// <summary>
/// Get game number
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public int GetGameNum()
{
	return( _gameNum );
}

/// <summary>
/// Get font
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public Engine.Font GetFont()
{
	return( _program._mainFont );
}

/// <summary>
/// Get SolGen object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
internal GenClass GetGen()
{
	return( _gen );
}

/// <summary>
/// Get SolCards object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public SolCards GetSolCards()
{
	return( _solCards );
}

/// <summary>
/// Get GameMenu object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public SolGameMenu GetGameMenu()
{
	return( _gameMenu );
}

/// <summary>
/// Get GetTime object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public SolGameTime GetGameTime()
{
	return( _gameTime );
}

/// <summary>
/// Get Tutorials object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
internal Tutorials GetTutorials()
{
	return( _tutorials );
}

/// <summary>
/// Get TutPlay object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
internal TutPlay GetTutPlay()
{
	return( _tutPlay );
}

/// <summary>
/// Get Scores object - internet highscores, etc
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public SolScores GetScores()
{
	return( _scores );
}

/// <summary>
/// Get Stats object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
internal Stats GetStats()
{
	return( _stats );
}

/// <summary>
/// Get Awards object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
internal SolAwards GetAwards()
{
	return( _awards );
}

/// <summary>
/// Get cameras object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
internal BrasaRix.Modules.Cameras GetCameras()
{
	return( _cameras );
}

/// <summary>
/// Get misc. object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public SolMisc GetMisc()
{
	return( _misc );
}

/// <summary>
/// Get effects object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
internal Effects GetEffects()
{
	return( _effects );
}

/// <summary>
/// Get anim object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public Anim GetAnim()
{
	return( _anim );
}

/// <summary>
/// Get anim gameover object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public AnimGameOver GetAnimGameOver()
{
	return( _ago );
}

/// <summary>
/// Get anim player object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public AnimPlayer GetAnimPlayer()
{
	return( _animPlayer );
}

/// <summary>
/// Get viewport object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public SolViewport GetViewport()
{
	return( _viewport );
}

/// <summary>
/// Get videos object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public Videos GetVideos()
{
	return( _videos );
}

/// <summary>
/// Get sound object
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public SolSound GetSound()
{
	return( _sound );
}

/// <summary>
/// Get battery
/// </summary>
[System.Diagnostics.DebuggerStepThrough]
public BrasaRix.Battery GetBattery()
{
	return( _battery );
}

public bool InitVars()
{
	if( Version.GAME_VERSION_1000 != 7840 )
	{
		Log.Error( "Update AboutControl.ShowWhatsNew()." );
	}
	UpdateHybridModeSetting();
	_gen.InitVars();
	_effects.InitVars();
	_misc.Setup();
	_tutorials.Init();
	SetGameState( SolGame.GameState.UserMenus );
	_screens.SetupAllScreens();
	_screens.GetModulesScreens().GetSetsCC( false ).SetUpdateBrightnessCB( _screens.GetDisplayCC().UpdateBrightnessMobileCB );
	_screens.GetUserScreens().SetStartingScreenToUsersScreen();
	return( true );
}

public void UpdateHybridModeSetting()
{
	if( IsUserLoaded() == false )
	{
		Platform.SetHybridMode( GetResolutionSettings().HybridMode );
	}
	else
	{
		Platform.SetHybridMode( GetModulesOptions().HybridMode );
	}
}

internal bool PreDeviceInit()
{
	_mwin.SetMainUseAutoResize( true );
	Setup.SetupTexturesAndTexButs( _mwin, Platform.AssetsFolderName );
	_mwin._fonts.AddStandardFontUsingProgramMainFont();
	_mwin._fonts.AddUserFontUsingProgramMainFont( "Main" );
	SetMWinSettings();
	_awards.GetAwards().SetSoundEngine( SolSound.GetSoundEngine() );
	return( true );
}

private void SetMWinSettings()
{
	Setup.SetMWinSettings( _mwin );
	if( Engine.Platform.IsXbox() )
	{
		_mwin._settings.Layouts[0].SbButtonVertBackW *= 1.5f;
		_mwin._settings.Layouts[0].SbButtonVertW *= 1.5f;
	}
	BrasaRix.Modules.GUI.MWinSettings.SetDefaultMWinSettings( _program, _mwin );
}

public SolGame.GameState GetGameState()
{
	return( _gameState );
}

/// <summary>
/// Changes the outer-most state the game is in - whether it's just done the splash, user menus, main menu, or is actually playing the game
/// </summary>
public void SetGameState( SolGame.GameState newGameState )
{
	_gameState = newGameState;
	// During play, mobile asks for 65 fps and menus 45. On desktop the rate is raised on input
	// instead.
	if( _gameState == SolGame.GameState.Playing ) // in a game
	{
		if( Engine.Platform.IsMobile() )
		{
			_program.SetDesiredFrameRate( 65 );
		}
		else
		{
			_program.SetFasterFrameRateWhenInputEventOccurs( 40.0, 90.0, 2.0 );
		}
	}
	else // everthing else
	{
		if( Engine.Platform.IsMobile() )
		{
			_program.SetDesiredFrameRate( 45 );
		}
		else
		{
			_program.SetFasterFrameRateWhenInputEventOccurs( 60.0, 90.0, 1.0 ); // a little more for the menu screens
		}
	}
	// The screen is kept on only with a loaded user who is playing or watching a playback.
	UpdateKeepScreenOnSetting();
}

public void UpdateKeepScreenOnSetting()
{
	bool keepScreenOn = false;
	if( IsUserLoaded() )
	{
		if( _gameState == GameState.Playing )
		{
			keepScreenOn = true;
		}
		if( _animPlayer != null )
		{
			if( _animPlayer.IsPlaying() )
			{
				keepScreenOn = true;
			}
		}
	}
	Engine.Android.Utils.KeepScreenOn( keepScreenOn );
}

/// <summary>
/// Whether this game has a sharing system, scores, awards, or anything a bit modern
/// </summary>
public bool HasSharing()
{
	if( Engine.Platform.IsUWP() )
		return( false );
	return( true );
}

/// <summary>
/// Post device Init - like loading a screen at the start, etc
/// </summary>
public bool Post3dInit()
{
	if( _screens == null )
	{
		Log.ErrorNotSetup();
		return( false );
	}
	if( _screens.GetCurrentScreen().IsSet() == true )
	{
		_screens.Start( 1 ); // playSound - this is the initial run, do a sound since we aren't doing a 'wobble' on startup
	}
	if( _addedResToLogfile == false )
	{
		_addedResToLogfile = true;
		AddResolutionToLogfile( 2 );
	}
	PostResolutionChange( true );
	return( true );
}

public void PostResolutionChange( bool fromPost3dInit = false )
{
	if( _program._graphics != null )
	{
		_program._graphics.ForceClearDepthBuffer( false );
		_program._graphics.TurnOffDepthBuffer();
		_program._graphics.UseDepthBuffer( false );
	}
	if( _solCards != null )
	{
		_solCards.SetupDimensions( 0.0f, 0.0f, Engine.Program.Layout.Unset ); // so aspect is used
	}
	if( IsUserLoaded() )
	{
		_sets.BoardUpdateTablePosition();
	}
	_viewport.PostResChange();
	_misc.ResolutionChanged();
	if( _ago.IsOn() )
	{
		_ago.ResolutionChanged();
	}
	if( IsUserLoaded() )
	{
		_screens.GetInGameCC().ResolutionChanged();
	}
	// This always goes back to the normal depth range. Game-over code has to ask for the wide
	// range again after a resize.
	UpdatePerspectiveNearAndFarPlanes( false );
	CameraChanged( false );
	// The current screen is reloaded so its layout matches the new size. This is skipped on the
	// first call from Post3dInit, when the screens were only just started.
	if( !fromPost3dInit && _mwin.IsOn() && _screens.AreOn() )
	{
		if( _mwin.PopupIsOn() == true )
		{
			_mwin.PopupTurnOff();
		}
		_screens.ReloadCurrentScreen();
	}
	switch( _gameState )
	{
		case GameState.Splash:
		break;

		case GameState.UserMenus:
		break;

		case GameState.MainMenu:
			_screens.GetMainCC().TypeCB();
			GetCameras()?.SetView( 10, _screens.GetMainCC().GetCameraAspectMult() );
    		CameraChanged( false ); // needed to effect the light pos so the grass is lit fine
		break;

		case GameState.Playing:
			_gen.GamesUpdateDeckCardSpaceForGame( true );
		break;
	}
	_modules.Resolution.UpdateSettingsFromCurrent();
	if( Engine.Platform.IsMobile() )
	{
		_program._graphics.TurnOffLighting();
	}
	// Usually this would come from user general callbacks, but we need to call it whenever we switch full screen and windowed - even when the user isn't loaded/signed in
	if( _user != null )
	{
		_screens.GetDisplayCC().UpdateBrightnessMobileCB();
	}
}

public void UpdateLights( bool fromOptionsMenu = false )
{
	if( _gameState == SolGame.GameState.Playing || fromOptionsMenu )
	{
		_gen.UpdateLights();
	}
	if( _user != null )
	{
		_sets.BoardUpdateTablePosition();
	}
	SetClearColour();
}

internal BrasaRix.Modules.Modules.Options GetModulesOptions()
{
	if( _user == null || _user.IsLoaded == false )
		return( null );
	if( _options == null )
		return( null );
	return( _options.GetOptions().ModulesOptions );
}

internal BrasaRix.Modules.Sets GetSets()
{
	if( _user == null || _user.IsLoaded == false )
		return( null );
	return( _sets );
}

internal void CameraChanged( bool fromCameraOptionsScreen = false )
{
	if( fromCameraOptionsScreen == true )
	{
		GetCameras()?.SetView( -1, default( float? ) );
	}
	else
	{
		GetCameras()?.Update();
	}
	UpdateLights(); // so the sparkle goes/comes back on
}

public void SetCursorSpeedIfNeeded()
{
}

public void RestoreCursorSpeedIfNeeded()
{
}

public void SetClearColour( bool forceMenuCol = false )
{
	_program._graphics.SetClearColour( 0.0f, 0.0f, 0.0f );
}

/// <summary>
/// Menu hide setting: 0 never hides, 1 hides only in landscape, 2 always hides. Any other value
/// acts like 0.
/// </summary>
public bool IsMenuHidden()
{
	switch( GetUserOptions( false ).Misc.HideMenuMobile )
	{
		case 0:
			return( false );

		case 1:
			if( _program.IsOrientationLandscapeLeftOrLandscapeRight() )
				return( true );
			return( false );

		case 2: // All
			return( true );

		default:
			return( false );
	}
}

public FourCharId GetStartingScreenID()
{
	return( SolScreens.MainScreenId );
}

/// <summary>
/// Both unlock values are stored as text in the resolution settings, so they outlive any one user.
/// Text that is missing or can't be parsed reads as −1, which counts as locked.
/// </summary>
int ResolutionSettingExpPackOneUnlocked
{
	get
	{
		if( GetResolution( true ) == null )
		{
			Log.Error( "No resolution." );
			return( -1 );
		}
		int val;
		// The value is parsed with the invariant culture and allows surrounding spaces and a sign.
		// For example " 10 " reads as 10 and "abc" reads as −1.
		if( int.TryParse( GetResolutionSettings().Extra1, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out val ) == false )
		{
			return( -1 );
		}
		return( val );
	}
	set
	{
		if( GetResolution( true ) == null )
		{
			Log.Error( "No resolution." );
			return;
		}
		GetResolutionSettings().Extra1 = value.ToString();
	}
}

/// <summary>
/// The decks pack counts as unlocked only when this value is exactly 10.
/// </summary>
int ResolutionSettingDecksDLCUnlocked
{
	get
	{
		if( GetResolution( true ) == null )
		{
			Log.Error( "No resolution." );
			return( -1 );
		}
		int val;
		if( int.TryParse( GetResolutionSettings().Extra2, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out val ) == false )
		{
			return( -1 );
		}
		return( val );
	}
	set
	{
		if( GetResolution( true ) == null )
		{
			Log.Error( "No resolution." );
			return;
		}
		GetResolutionSettings().Extra2 = value.ToString();
	}
}

public bool AfterUserCreatedOrLoaded( BrasaRix.Modules.User user, bool newUserCreated, bool forReset )
{
	// A reset call only stops sounds and returns false. None of the per-user set-up below is run.
	if( forReset )
	{
		if( _sound.AreSoundsLoaded() == true )
		{
			_sound.Exit( false );
		}
		return( false );
	}
	_user = user;
	// The run counter goes up only once per process, even if users are switched or loaded again.
	if( _afterUserCreatedOrLoadedFirstCall == true )
	{
		_user.RunCounter += 1;
		_afterUserCreatedOrLoadedFirstCall = false;
	}
	_gen.SetupFullGamesList();
	_options = new Options( this, user );
	_options.Load( newUserCreated, forReset );
	// Hybrid mode is copied from the user options into the global settings, so the setting used
	// before sign-in matches the user who last signed in.
	if( GetResolutionSettings().HybridMode != ( GetModulesOptions().HybridMode ) )
	{
		GetResolutionSettings().HybridMode = GetModulesOptions().HybridMode;
		UpdateHybridModeSetting();
	}
	SolCameras.SetDefaultOptionsCB( _cameras.Options, 10 ); // so these are set correctly - needed presently due to not AFTER the options user data is set
	SolCameras.SetDefaultOptionsCB( _cameras.Options, 11 ); // so these are set correctly - needed presently due to not AFTER the options user data is set
	// These version checks upgrade options saved by older builds. Each one runs only while the
	// stored version is below its threshold, so an option changed by the user later is left alone.
	if( _options.GetGameVersion() < 7.83f )
	{
		Log.InfoShort( "Turning off score reduction warning message." );
		GetUserOptions().Misc.ShowScoreReductionWarning = false;
	}
	if( _options.GetGameVersion() < 7.821f )
	{
		Log.InfoShort( "Setting default ShowAwardsPopups value." );
		GetUserOptions().Misc.ShowAwardsPopups = true;
	}
	if( _options.GetGameVersion() < ( 7.80f ) || GetResolutionSettings().MenuSoundsVolume == null )
	{
		Log.InfoShort( "Setting default menu volume" );
		if( Engine.Platform.IsMobile() )
		{
			GetUserOptions().Sounds.MenuSoundsOn = false;
		}
		else
		{
			GetUserOptions().Sounds.MenuSoundsOn = true;
		}
		GetUserOptions().Sounds.MenuSoundsVol = 0.1f;
		if( GetResolution( true ) != null )
		{
			GetResolutionSettings().MenuSoundsOn = GetUserOptions().Sounds.MenuSoundsOn;
			GetResolutionSettings().MenuSoundsVolume = GetUserOptions().Sounds.MenuSoundsVol;
		}
		GetUserOptions().Sounds.ControllerSoundsOn = true;
		GetUserOptions().Sounds.ControllerSoundsVol = 0.2f;
	}
	_awards.SetupForUser();
	if( _battery != null )
	{
		_battery.UpdateDetails();
		if( !_battery.IsPresent() )
		{
			// The battery object is dropped when no battery is found. Every later use has to check
			// it for null.
			_battery = null;
		}
	}
	// The unlock is synced both ways. A device-wide unlock gives it to this user, and a user who
	// owns it writes it back to the device settings. So either store alone restores the other.
	if( ResolutionSettingDecksDLCUnlocked == 10 && GetUserOptions() != null && ( bool )GetUserExtraData().HasDecksDLC == false )
	{
		GetUserExtraData().HasDecksDLC = ( Engine.BoolOneByte )true;
	}
	else if( _user != null && _user.IsLoaded == true && (bool)GetUserExtraData().HasDecksDLC == true && ( ResolutionSettingDecksDLCUnlocked != 10 ) )
	{
		ResolutionSettingDecksDLCUnlocked = 10;
		GetResolution( true )?.SaveSettings( false );
	}
	_solCards.Init( Engine.Program.Layout.Unset ); // done here as this is based from user options
	_gen.GamesSetupCurrentGames();
	_gen.CurrentGame = _screens.GetMainCC().GetCurGameFromOptions();
	if( newUserCreated == false && GetUserOptions().Misc.ConvertedStats == false && _stats.ConvertV6ToV7IfNeeded() == true )
	{
		GetUserOptions().Misc.ConvertedStats = true;
	}
	// A failure here closes the program with an error popup, so nothing after it runs with
	// half-loaded card graphics.
	if( !CreateUserGraphics() )
	{
		Engine.Misc.CloseProgramAndShowPopupMessage( _program, Engine.Misc.PopupType.Error, "ERROR", "An error occurred loading the user graphics." );
		return( false );
	}
	ReloadSounds();
	_cards.SetAnimPlaySoundWithArgsCallback( _anim.SoundPlay );
	_gen.Init();
	_screens.GetFriendsCC().AfterUserLoaded();
	SetGameState( SolGame.GameState.MainMenu );
	_gen.SetGame( _screens.GetMainCC().GetCurGameFromOptions() );
    if( Platform.IsMobile() )
    {
        _screens.GetGeneralCC().RotationCB();
        OrientationChanged( _program.GetOrientation(), true );
    }
    UpdateCardSoundsOnOrOff();
    if( Engine.Platform.CanChangeCursorSpeed() )
    {
        SetCursorSpeedIfNeeded();
    }
	_screens.GetGeneralCC().PowerTypeCB( _mwin, null, -1, 0 );
	SetupLanguageForUser();
	_screens.GetDisplayCC().ShowBatteryCB( null, false ); // so icons redraw properly after the lang reset
	_sound.UpdateCardSoundsVolume();
	_mwin.GotoScreen( GetStartingScreenID() );
	if( GetResolutionSettings().JustRegistered == 1 )
	{
		_mwin.GotoScreen( SolScreens.AboutScreenId );
		GetResolutionSettings().JustRegistered = 2;
	}
	// When the stored country code no longer matches a known country, the user is asked to pick
	// again. The method returns early, so the menu graphics and the what's-new popups below are
	// skipped on this run.
	if( _modules.Countries.GetCountryNumFromCode( _user.CountryCode, true ) < 0 )
	{
		GetScreens().GetUserScreens().GetCountryCC().SetOnContinueCB( AfterCountrySelectedAgainCB );
		_mwin.PopupMessage( ( string )null, "Your country needs to be updated - please select it again.", SelectCountryAgainCB );
		return( true );
	}
	else
	{
		CreateMenuGraphics();
		AfterCreateGraphics();
	}
	string message = null;
	string title = null;
	// The branches are checked from newest threshold to oldest, so at most one what's-new message
	// is shown. For example, a desktop user saved at 7.83 sees only the 7.83 note and not the 7.8
	// awards message.
	if( newUserCreated == false && ( ( _user.GameVersion >= 7.83f ) && ( _user.GameVersion < 7.831f ) ) && Engine.Platform.IsDesktop() ) // only show once for 7.83
	{
		Log.Info( string.Format( "Showing turn off scores warning option as GV = {0}.", _user.GameVersion ) );
		title = null;
		message = "There is now an option to turn off the scores reduction warning message in the main options.";
	}
	else
	if( newUserCreated == false && _user.GameVersion < 7.83f && Engine.Platform.IsDesktop() ) // only for desktop for now, until I decide on messages, etc
	{
		Log.Info( string.Format( "Showing new Interface popup as GV = {0}.", _user.GameVersion ) );
		title = Languages.LS( "General_Interface" )?.Text;
		message = Languages.LS( "General_NewInterfaceMessage" )?.Text;
		GetUserOptions().Misc.UseLegacyInterface = false;
		GetUserOptions().Misc.HideInterfaceIcons = false;
	}
	else
	if( newUserCreated == false && _user.GameVersion < 7.8f )
	{
		Log.Info( string.Format( "Showing new Awards popup as GV = {0}.", _user.GameVersion ) );
		title = Languages.LSE( "Awards_Title", "Awards" )?.Text;
		message = "The game now has awards - See the 'Awards' screen more more details.\n\nNote: Awards progress starts from now, and does not take into account your previous play.";
		GetUserOptions().Sounds.AwardsSoundsOn = GetUserOptions().Sounds.CardSoundsOn; // default to the card sound value, as if the mute sounds is turned on, that SHOULD work
		GetUserOptions().Sounds.AwardsSoundsVol = 0.2f;
	}
	else
	if( newUserCreated == false && _user.GameVersion < 7.5f && Engine.Platform.IsDesktop() ) // only for desktop for now, until I decide on messages, etc
	{
		Log.Info( string.Format( "Showing new features popup as GV = {0}.", _user.GameVersion ) );
	    title = "GamePad, Keyboard & Cursors!";
	    message = "You can now play with a GamePad or with the Keyboard.\n\nCustom cursors are also now available.\n\nSee the 'Controls' section in the options for more details.";
	}
	if( newUserCreated == false && message == null && title == null )
	{
		GoToUsersStartState();
		// From the tenth run, the info screen opens on every fifth run: 14, 19, 24 and so on,
		// where RunCounter % 5 == 4.
		if( _mwin.PopupIsOn() == false && ( GetUser().RunCounter >= 10 ) && ( ( GetUser().RunCounter % 5 ) == 4 ) )
		{
			_screens.GetFullInfoCC().Start();
		}
		// The review prompt shows every 25 runs until the user answers Yes or No. Choosing Later
		// (Cancel) leaves the flag unset, so it asks again.
		if( _mwin.PopupIsOn() == false && GetUserOptions().PromptedToReviewApp == false && ( _user.RunCounter > 0 ) && ( ( _user.RunCounter % 25 ) == 0 ) )
		{
			_gameMenu.ReturnToMainMenu( SolGameMenu.GameMenuRmmType.FromEscapePress );
			if( _screens.AreOn() == true && _screens.GetCurrentScreen() == SolScreens.MainScreenId )
			{
				_mwin.PopupChangeButtonTextsForNextPopup( ( string )null, ( string )null, Languages.LS( "Common_DoLater" )?.Text );
				_mwin.PopupYesNoCancel( null, Languages.LS( "Misc_ReviewAppMsg" )?.Text, AfterReviewPopupCB );
				return( true );
			}
		}
	}
	if( title != null || message != null )
	{
		if( _mwin.IsOn() == true && _mwin.PopupIsOn() == false )
		{
			_mwin.PopupMessage( title, message, ( Engine.GUI.MWin.PopupResult popupResult ) => { _screens.GetAboutCC().ShowWhatsNew(); } );
		}
		else
		{
			Log.Error( "Could not show popup." );
		}
	}
	return( true );
}

/// <summary>
/// Select country again callback
/// </summary>
public void SelectCountryAgainCB( Engine.GUI.MWin.PopupResult popupResult )
{
	_mwin.GotoScreen( BrasaRix.Modules.Countries.CountryScreenId );
}

/// <summary>
/// Select country for the first after update because the previous one isn't there anymore
/// </summary>
public void AfterCountrySelectedAgainCB( string countryCodeSelected )
{
	if( _user == null || _user.IsLoaded == false )
	{
		Log.ErrorNotSetup();
		return;
	}
	_user.CountryCode = countryCodeSelected;
	_mwin.GoBackToPreviousScreen();
}

/// <summary>
/// Makes sure the game it set to the language the user wanted
/// </summary>
public void SetupLanguageForUser()
{
	BrasaRix.Modules.Resolution res = GetResolution();
	// A set flag means no language was saved yet. The language chosen at start-up is then stored
	// in the user options and nothing is changed.
	if( res.Settings.LanguageWasSet == true ) // this means the file wasn't found, so we're on startup and we need to change the user options
	{
		GetUserOptions().Misc.Language = Languages.GetCurrentLanguageNameInEnglish();
		res.Settings.LanguageWasSet = false;
		return;
	}
	int currentLang = Languages.GetCurrentLanguageNumber();
	int wantedLang = -1;
	// If more than one name matches, the last match is used. If none match, wantedLang stays −1
	// and the language is not changed.
	for( int i = 0; i < Languages.GetNumberOfLanguages(); i++ )
	{
		if( GetUserOptions().Misc.Language.IsCaseInsensitive( Languages.GetLanguageNameInEnglish( i ) ) == true )
		{
			wantedLang = i;
		}
	}
	if( wantedLang >= 0 && wantedLang != currentLang )
	{
		Languages.SetCurrentLanguage( wantedLang );
		res.Settings.LanguageName = Languages.GetCurrentLanguageNameInEnglish();
		_mwin.NewLanguageSet();
		if( _mwin.AreScreensOn() == true )
		{
			_mwin.ReloadCurrentScreen();
		}
	}
}

internal void UnlockCardDecksCB( string deckName, CardsCore.Cards.DeckSet deckSet )
{
	if( AreDecksDLCActivated() == true )
	{
		_mwin.PopupChangeButtonTextsForNextPopup( Languages.LS( "Common_ButtonContinue" )?.Text, ( string )null );
		_mwin.PopupOkCancel( null, Languages.LS( "Upgrades_YourAlreadyOwnThisItem" )?.Text, DoUnlockCardDecks ); // should never happen, since the button changes to the purchase button, but just in case tis in here too
	}
	else
	{
		DoUnlockCardDecks( Engine.GUI.MWin.PopupResult.Ok );
	}
}

private void DoUnlockCardDecks( Engine.GUI.MWin.PopupResult result ) // result is passed here so we can use it in delegates
{
	_gameMenu.ReturnToMainMenu( SolGameMenu.GameMenuRmmType.FromEscapePress );
	_mwin.GotoScreen( SolScreens.DlcScreenId, SolIaps.UnlockItem.DeckPack1 );
}

public void ActivateDecksDLC( bool dbgDeactivate = false )
{
	bool wasAlreadyUnlocked = AreDecksDLCActivated();
	// The device-wide unlock is saved first, so the purchase is kept even when no user is loaded.
	ResolutionSettingDecksDLCUnlocked = 10;
	GetResolution().SaveSettings( false );
	if( _user != null && _user.IsLoaded == true && GetUserOptions() != null )
	{
		GetUserExtraData().HasDecksDLC = ( Engine.BoolOneByte )true;
		SaveUserToFile();
	}
	if( _gen != null )
	{
		_gen.GamesSetupCurrentGames();
	}
	// The card graphics are rebuilt so the newly unlocked decks can be picked and drawn straight
	// away.
	DestroyUserGraphics();
	if( _solCards != null )
	{
		_solCards.Init( Engine.Program.Layout.Unset );
	}
	CreateUserGraphics();
	AfterCreateGraphics();
	// The "now available" notice is shown only when this call is what unlocked the pack.
	if( wasAlreadyUnlocked == false && _mwin != null && _mwin.IsOn() && ( _mwin.PopupIsOn() == false ) && dbgDeactivate == false )
	{
		_mwin.PopupNoticeForTime( ( Engine.TextContainer )null, Languages.LS( "Upgrades_YourPurchasedItemIsNowAvailable" ), 4, false );
	}
}

/// <summary>
/// Whether the DLC is activated or not
/// </summary>
public bool AreDecksDLCActivated()
{
	if( ( _user != null ) && ( _user.IsLoaded == true ) && ( GetUserOptions() != null ) )
	{
		if( (bool)GetUserExtraData().HasDecksDLC == true )
		{
			return( true );
		}
	}
	else
	{
		// Even without a loaded user, the device-wide value below is still checked, so an unlock
		// is not lost.
		Log.ErrorInternalError();
	}
	if( ResolutionSettingDecksDLCUnlocked == 10 )
	{
		return( true );
	}
	return( false );
}

/// <summary>
/// Please note - only cards available on desktop should be set in to be shown
/// </summary>
public bool IncludeDesktopDeckCB( string deckName, CardsCore.Cards.DeckSet deckSet, out bool isAvailable )
{
	isAvailable = true;
	if( deckName.IsEmpty() == true )
	{
		Log.ErrorInternalError();
		return( false );
	}
	if( _user == null || _user.IsLoaded == false )
	{
		Log.ErrorNotSetup();
		return( false );
	}
	// Extra1 decks are never listed. Extra2 decks are always listed, with isAvailable showing
	// whether they can be used.
	if( deckSet == CardsCore.Cards.DeckSet.Extra1 )
	{
		return( false ); // the old Exp Pack 1 - removed as worth nothing
	}
	if( deckSet == CardsCore.Cards.DeckSet.Extra2 )
	{
		isAvailable = AreDecksDLCActivated();
		return( true ); // theme pack show in the deck select menu even if it's not available for use, so users know what they are missing
	}
	return( true );
}

public bool IncludeDesktopCourtCardsCB( string deckName, CardsCore.Cards.DeckSet deckSet )
{
	if( deckName.IsEmpty() == true )
	{
		Log.ErrorInternalError();
		return( false );
	}
	if( _user == null || _user.IsLoaded == false )
	{
		Log.ErrorNotSetup();
		return( false );
	}
	if( deckSet == CardsCore.Cards.DeckSet.Extra1 )
	{
		return( false ); // has artifacts
	}
	return( true );
}

public bool IncludeMobileCardDecksCB( CardsCore.Cards.MobileDeckInfo deckInfo, out bool isAvailable )
{
	isAvailable = true;
	// isAvailable is true except for the Extra2 pack while it is locked. A false return hides the
	// deck completely.
	if( deckInfo.ShortName.IsEmpty() == true )
	{
		Log.ErrorInternalError();
		return( false );
	}
	if( _user == null || _user.IsLoaded == false )
	{
		Log.ErrorNotSetup();
		return( false );
	}
	if( deckInfo.Set == CardsCore.Cards.DeckSet.Extra2 )
	{
		isAvailable = AreDecksDLCActivated();
		return( true ); // theme pack show in the deck select menu even if it's not available for use, so users know what they are missing
	}
	if( deckInfo.ShortName.Is( "French Sea" ) )
	{
		return( false ); // doesn't suit tiny devices
	}
	if( deckInfo.ShortName.Is( "Ukrainian" ) )
	{
		return( false ); // doesn't suit tiny devices
	}
	if( deckInfo.ShortName.Is( "FrenchSea" ) )
	{
		return( false ); // doesn't suit tiny devices
	}
	if( Platform.IsPhone() )
	{
		if( deckInfo.ShortName.Is( "DeckE" ) == true )
		{
			return( false );
		}
		if( deckInfo.ShortName.Is( "DeckF" ) == true )
		{
			return( false );
		}
	}
	return( true );
}

public void AfterReviewPopupCB( Engine.GUI.MWin.PopupResult popupResult )
{
	// No stops future prompts and does not open the store. Cancel (Later) changes nothing. Any
	// other answer marks the prompt done and opens the store page.
	if( popupResult == Engine.GUI.MWin.PopupResult.No )
	{
		GetUserOptions().PromptedToReviewApp = true;
		return;
	}
	else
	if( popupResult == Engine.GUI.MWin.PopupResult.Cancel )
	{
		return;
	}
	GetUserOptions().PromptedToReviewApp = true;
	Engine.Android.Utils.OpenMarketPageForCurrentApp();
}

public void GoToUsersStartState()
{
	if( _mwin.IsOn() == false )
	{
		_mwin.StartScreensAtScreen( GetStartingScreenID(), -1 );
	}
	else
	{
		if( _mwin.GetCurrentScreen().IsSet() == false )
			_mwin.StartScreensAtScreen( GetStartingScreenID(), -1 );
	}
	_options.GetGameVersion();
	// These checks upgrade older options. The brightness fix only replaces values below 10 with
	// 100.
	if( _options.GetGameVersion() < 6.71f )
	{
		if( GetUserOptions().Misc.CardsBrightnessMobile < 10 )
		{
			GetUserOptions().Misc.CardsBrightnessMobile = 100;
		}
		if( GetUserOptions().Misc.BgBrightnessMobile < 10 )
		{
			GetUserOptions().Misc.BgBrightnessMobile = 100;
		}
	}
	if( _options.GetGameVersion() < 6.4f )
	{
		GetSets().Options.SetDefault();
		BrasaRix.Cards.GUI.Decks.DecksOptions decksOpts;
		decksOpts = GetDecks().Options;
		BrasaRix.Cards.GUI.Decks.DecksOptions defOpts = BrasaRix.Cards.GUI.Decks.GetDefaultOptions( GetCards() );
		decksOpts.CopyFrom( in defOpts, true ); // don't want a copy of it referenced by the deck
	}
	if( _options.GetGameVersion() < 6.0f )
	{
		_options.SetDefaultNewerOptions();
	}
	if( _options.GetGameVersion() < ( 6.36f ) )
	{
		GetCameras().SetOptionsToDefault();
		GetCameras().Options.Current = 1; // corner
	}
	// Users from before version 7 see the what's-new screen instead of their last screen, and the
	// method returns at that point.
	if( _options.GetGameVersion() < 7 )
	{
		_screens.GetAboutCC().ShowWhatsNew();
		return;
	}
	if( _mwin.PopupIsOn() == true )
	{
		Log.Warning( "Not going to start state as popup is on." );
		return;
	}
	if( _program._publishTestStage != null )
	{
		Log.InfoShort( "Not going to start state (publish test)." );
		return;
	}
	// A saved game is resumed only if its save passes the check. Otherwise the user stays on the
	// main menu.
	if( GetUserOptions().Menus.EndGameState == SolGame.GameState.Playing ) // should happen
	{
		if( _gen.IsSavedGameOk( true, true ) )
		{
			_screens.GetMainCC().ContinueGameCB();
		}
	}
	else
	if( GetUserOptions().Menus.EndGameState == SolGame.GameState.MainMenu )
	{
		bool startEndScreen = true;
		FourCharId gotoScreen = GetUserOptions().Menus.EndGameScreen;
		// These screens are never reopened at start-up, even if the user left the app on them. The
		// DLC and game-ads screens are opened through their own callbacks instead.
		if( gotoScreen == SolScreens.FullInfoScreenId || gotoScreen == BrasaRix.Modules.ModulesScreens.OptionsScreenId || gotoScreen == BrasaRix.Cards.GUI.CardsScreens.DecksScreenId || gotoScreen == BrasaRix.Modules.ModulesScreens.SetsScreenId || gotoScreen == SolScreens.PauseScreenId || gotoScreen == BrasaRix.Modules.ModulesScreens.StartupScreenId || gotoScreen == BrasaRix.RecommendGUI.RecommendScreen.RecommendScreenId || gotoScreen == BrasaRix.ContactsGUI.ContactsScreens.ContactsScreenId || gotoScreen == BrasaRix.ContactsGUI.ContactsScreens.ContactsNewScreenId )
		{
			startEndScreen = false;
		}
		else
		if( gotoScreen == SolScreens.GameScreenId )
		{
			if( Platform.IsMobile() )
			{
				startEndScreen = false; // was true, but it goes to the screen NewGame pointlessly, as this step is the Start Game set of best scores
			}
		}
		else
		if( gotoScreen == SolScreens.DlcScreenId )
		{
			startEndScreen = false;
			MainCC.DlcCB( this );
		}
		else
		if( gotoScreen == SolScreens.GameAdsScreenId )
		{
			startEndScreen = false;
			_screens.GetMainCC().GameAdsCB();
		}
		else
		if( gotoScreen == SolScreens.DesignerScreenId )
		{
			startEndScreen = false;
		}
		// The saved screen is only opened when it is set and is not already the current screen.
		if( startEndScreen == true && GetUserOptions().Menus.EndGameScreen.IsSet() == true && _mwin.GetCurrentScreen() != GetUserOptions().Menus.EndGameScreen )
		{
			_mwin.GotoScreen( GetUserOptions().Menus.EndGameScreen );
		}
	}
}

public void UpdateCardSoundsOnOrOff()
{
	if( GetUserOptions().Sounds.CardSoundsOn )
	{
		_cards.SetAnimPlaySoundWithArgsCallback( _anim.SoundPlay );
	}
	else
	{
		_cards.SetAnimPlaySoundWithArgsCallback( null );
	}
}

public void UserIsBeingUnloaded()
{
	if( _user == null )
	{
		Log.NoteBad( "No user." );
		return;
	}
	if( _user.IsLoaded == false )
	{
		Log.NoteBad( "User is not loaded." );
		return;
	}
	if( Engine.Platform.CanChangeCursorSpeed() )
	{
		RestoreCursorSpeedIfNeeded();
	}
    _screens.GetFriendsCC().Exit();
	// The end state is recorded before the options are saved, so the last screen and state are
	// written to disk.
	SetUserEndState();
	if( _options != null )
	{
		_options.Save();
	}
	SaveUserToFile();
	_gen.Exit();
	DestroyUserGraphics();
	_scores.LastEntryPos = -1;
	_sound.Exit( false );
	// _user is cleared last, because the save and exit calls above need the loaded user.
	_user = null;
}

public void OptionsScreenDone()
{
	_screens.GetHelpCC().DoneCB();
}

public void WindowResizedCB()
{
	if( Platform.IsDesktop() )
	{
		PostResolutionChange();
	}
	else
	{
		UpdateAfterOrientationChange();
	}
}

public void AppActivatedCB( bool active )
{
	if( Engine.Platform.CanChangeCursorSpeed() )
	{
		if( active == false )
		{
			RestoreCursorSpeedIfNeeded();
		}
		else
		{
			SetCursorSpeedIfNeeded();
		}
	}
	// When the app loses focus mid-game it pauses and remembers that it did. On return, only a
	// pause that this code made is undone, so a pause the user chose is kept.
	if( _ago.IsOn() == false && _animPlayer.IsPlaying() == false )
	{
		if( active == true && _mwin.IsOn() == true && _mwin.GetCurrentScreen() == SolScreens.PauseScreenId && _pauseCalledFromAppInactive == true )
		{
			_screens.GetPauseCC().DoneCB();
		}
		else if( active == false && _gameState == GameState.Playing )
		{
			if( ( Engine.Platform.IsDesktop() && !_mwin.IsOn() ) || ( Engine.Platform.IsMobile() && _mwin.GetCurrentScreen() == SolScreens.InGameScreenId ) )
			{
				_gameMenu.PauseCB();
				_pauseCalledFromAppInactive = true;
			}
		}
	}
	if( active == true )
	{
		_pauseCalledFromAppInactive = false;
	}
	if( active == false )
	{
		if( _sound != null )
		{
			_sound.StopGameOverMusic( true ); // maybe just put this in the first part above for deactivation, but I don't know, and for android it seems to work across everything it didn't for the now removed code
			_sound.NeedToCheckIfMusicIsAlreadyPlayingOnDevice();
		}
		// On mobile and UWP everything is saved on deactivation, because the app may be killed
		// without further notice. This is skipped with no graphics device, and also while an
		// animation is playing back.
		if( _program._graphics.IsGraphicsDeviceReady() == true )
		{
			if( Engine.Platform.IsMobile() || Engine.Platform.IsUWP() )
			{
				if( _animPlayer.IsPlaying() == false )
				{
					SaveAllForExiting( _tutorials.AllowGameMenuToOperate(), false );
					if( IsUserLoaded() == true && _gameState == GameState.Playing && _gen.IsNormalGame() == true )
					{
						_gen.OngoingGamesRemoveCurrentGame();
					}
				}
			}
		}
		else
		{
			Log.Info( "Not saving user as no device present." );
		}
	}
}

public void OrientationChanged( Engine.Program.Orientation orientation, bool forceUpdate )
{
	if( !Engine.Platform.IsMobile() )
	{
		return;
	}
	if( _user != null && _user.IsLoaded )
	{
		// When the user forces an orientation, a request for the other axis is redirected. The
		// current orientation is kept if it already fits, or the default for that axis is used.
		if( GetUserOptions().Misc.RotationSettingMobile == BrasaRix.Modules.Resolution.RotationSetting.ForcePortrait )
		{
			// override with a "force portrait" rule
			if( orientation == Engine.Program.Orientation.LandscapeLeft ||
				orientation == Engine.Program.Orientation.LandscapeRight )
			{
				if( _program.IsOrientationPortraitOrPortraitUpsideDown() )
				{
					orientation = _program.GetOrientation();
				}
				else
				{
					orientation = Engine.Program.Orientation.Portrait;
				}
			}
		}
		else if( GetUserOptions().Misc.RotationSettingMobile == BrasaRix.Modules.Resolution.RotationSetting.ForceLandscape )
		{
			// override with a "force landscape" rule
			if( orientation == Engine.Program.Orientation.Portrait ||
				orientation == Engine.Program.Orientation.PortraitUpsideDown )
			{
				if( _program.IsOrientationLandscapeLeftOrLandscapeRight() )
				{
					orientation = _program.GetOrientation();
				}
				else
				{
					orientation = Engine.Program.Orientation.LandscapeLeft;
				}
			}
		}
	}
	// Nothing happens when the orientation is unchanged, unless forceUpdate is set, as it is after
	// a user loads.
	if( !forceUpdate && orientation == _program.GetOrientation() )
	{
		return;
	}
	// Any popup is closed before rotating, because the layout and screen are rebuilt for the new
	// size.
	if( _mwin.PopupIsOn() == true )
	{
		_mwin.PopupTurnOff();
	}
	_program.SetOrientation( orientation );
	if( _mwin.IsOn() == true  )
	{
		_mwin.UpdateOrientation();
		_mwin.ReloadCurrentScreen();
	}
	else
	{
		_mwin.UpdateOrientation();
	}
	UpdateAfterOrientationChange();
	if( _animPlayer.IsPlaying() == true )
	{
		_animPlayer.UpdateAfterOrientationChange();
	}
}

public void UpdateAfterOrientationChange()
{
	PostResolutionChange( false );
	SetMWinSettings();
	// The user-specific layout updates below need a loaded user. PostResolutionChange and the
	// window settings are applied even without one.
	if( _user == null || _user.IsLoaded == false )
	{
		return;
	}
	if( _mwin.IsOn() == true && _mwin.GetCurrentScreen() == SolScreens.ScoresScreenId )
	{
		_screens.GetScoresCC().SetupList( -1 );
	}
	LoadInGameMenuBarAndHighlightTextures();
	_viewport.Update();
	_tutorials.UpdateTextScales();
	if( _mwin.IsOn() == true && _screens.GetCurrentScreen() == SolScreens.FullInfoScreenId )
	{
		_screens.GetFullInfoCC().OnOrientationChange();
	}
	if( _animPlayer.IsPlaying() )
	{
		_animPlayer.UpdateViewport();
		_animPlayer.UpdateTitleButtonText();
	}
	if( Platform.IsMobile() )
	{
		_gen.UpdateAfterOrientationChangeMobile( true );
	}
}

internal void SetUserEndState()
{
	// An animation being played back is stopped before the state is recorded, so the saved state
	// is never mid-playback.
	if( _animPlayer.IsPlaying() == true )
	{
		AnimPlayer.FromWhere from = _animPlayer.PlayingBackFromWhere( true );
		if( from == AnimPlayer.FromWhere.VideosScreen )
		{
			_gameMenu.ReturnToMainMenu( SolGameMenu.GameMenuRmmType.AnimPlayerExit );
			_mwin.GotoScreen( SolScreens.VideosScreenId );
		}
		else if( from == AnimPlayer.FromWhere.Tutorials )
		{
			_gameMenu.ReturnToMainMenu( SolGameMenu.GameMenuRmmType.AnimPlayerExit );
		}
		else if( from == AnimPlayer.FromWhere.FullInfo )
		{
			_gameMenu.ReturnToMainMenu( SolGameMenu.GameMenuRmmType.AnimPlayerExit );
		}
		else if( from == AnimPlayer.FromWhere.Upgrades )
		{
			_gameMenu.ReturnToMainMenu( SolGameMenu.GameMenuRmmType.AnimPlayerExit );
		}
		else
		{
			Log.Error( "Unknown from where " + from.ToString() );
			_gameMenu.ReturnToMainMenu( SolGameMenu.GameMenuRmmType.AnimPlayerExit );
		}
	}
	GetUserOptions().Menus.EndGameState = _gameState;
	if( _mwin.IsOn() == true )
	{
		GetUserOptions().Menus.EndGameScreen = _mwin.GetCurrentScreen();
	}
	else
	{
		GetUserOptions().Menus.EndGameScreen = Engine.FourCharId.NotSet;
	}
}

public void AddResolutionToLogfile( sbyte when )
{
}

public void SaveAllForExiting( bool saveAnyCurrentGames, bool userIsBeingUnloaded )
{
	// Only an unfinished normal game is saved, and only when no animation is playing back.
	if( saveAnyCurrentGames == true && _gameState == GameState.Playing && _gen != null && _gen.IsNormalGame() == true && _gen.IsGameOver() == false && ( _animPlayer.IsPlaying() == false ) ) // was used when the games were removed on losing focus on android, etc
	{
		_gen.SaveCurrentGame();
		_gen.OngoingGamesRemoveCurrentGame();
	}
	if( Platform.IsMobile() && IsUserLoaded() == true )
	{
		if( _options != null )
		{
			_modules.Resolution.Settings.StartupRotationSettingMobile = _options.GetOptions().Misc.RotationSettingMobile;
		}
		if( GetModulesOptions() != null )
		{
			_modules.Resolution.Settings.HybridMode = GetModulesOptions().HybridMode;
		}
	}
	if( userIsBeingUnloaded )
	{
		UserIsBeingUnloaded();
	}
	else if( IsUserLoaded() == true )
	{
		SetUserEndState();
		if( _options != null )
		{
			_options.Save();
		}
		SaveUserToFile();
	}
	// The device settings are saved last, after any unload, so they hold the final rotation and
	// hybrid mode.
	_modules.Resolution.UpdateSettingsFromCurrent();
	_modules.Resolution.SaveSettings( true );
}

private void SaveUserToFile()
{
	if( _user == null || _user.IsLoaded == false )
	{
		Log.ErrorNotSetup();
		return;
	}
	GetUserExtraData().UpdateGameVersion();
	_awards.SaveIfNeeded();
	_modules.UserManager.SaveUserToFile( _user, true, false );
}

public void Exiting()
{
	if( _animPlayer.IsPlaying() == true )
	{
		_gameMenu.ReturnToMainMenu( SolGameMenu.GameMenuRmmType.AnimPlayerExit );
	}
	// While a tutorial is running, the tutorial game is quit and not saved. A normal game is
	// saved.
	if( _tutorials.AllowGameMenuToOperate() == false ) // tutorials are 'running advanced'
	{
		if( _user != null && _user.IsLoaded )
		{
			_screens.GetMainCC().QuitGame( 0 );
		}
		SaveAllForExiting( false, true ); // don't save the game, the user can keep that
	}
	else
	{
		SaveAllForExiting( true, true );
	}
	_scores.LastEntryPos = -1;
	_scores.WorldExit();
	_scores.Exit();
	_animPlayer.Exit( true ); // saves a second time also
	_stats.Exit();
	_videos.Exit();
	_tutPlay.Exit();
	_screens.RemoveAllScreens();
	if( _mwin.IsOn() )
	{
		_mwin.Shutdown();
	}
	Languages.Exit();
	_sound.Exit( true );
}

public bool ProcessInput( in Engine.Input.InputEvent e )
{
	if( _mwin.IsOn() )
	{
		if( Platform.IsMobile() )
		{
			if( _mwin.GetCurrentScreen() == SolScreens.InGameScreenId )
			{
				// On the in-game screen, touches on the menu bar go to the GUI only when no cards
				// are being dragged or the game is not in the playing state. This stops a drag
				// that crosses the bar from opening the menu.
				bool inMenuBar = GetViewport().IsMousePosInMenuBar( e.Pos );
				if( ( !_gen.GenCurrent.GameOver ) && ( inMenuBar ) )
				{
					// A single card selected counts as a drag in progress (NumCards of 1 or more).
					if( GetGameState() != GameState.Playing || GetGen().GenCurrent.Selection.CardGroup._vars.NumCards < 1 ) // allow user to press home button on main Pok screen without it triggering the bar
					{
						if( _mwin.ProcessInput( in e ) ) // bar, passed though so dragging works too
						{
							return( true );
						}
					}
				}
				// A press in the bar that the GUI did not take shows the bar and is used up. Back,
				// menu and touch-move events still go through, so dragging and hardware buttons
				// keep working.
				if( inMenuBar && ( e.Type != Engine.Input.InputEventType.BackButton ) && ( e.Type != InputEventType.TouchMoved ) && e.Type != InputEventType.MenuButton )
				{
					GetViewport().ShowMenuAndStatsbar( -1 );
			        return( true );
				}
			}
			else
			{
				if( _mwin.GetCurrentScreen() == SolScreens.GameAdsScreenId && GetScreens().GetGameAdsCC().Input( e ) )
				{
					return( true );
				}
				// On other mobile screens the GUI gets first refusal, so popup close buttons work
				// before game input sees the event.
				if( _mwin.ProcessInput( in e ) ) // passed here so popup close x button works
				{
					return( true );
				}
			}
		}
		else
		{
			if( _mwin.ProcessInput( in e ) )
			{
				return( true );
			}
		}
	}
	bool handled = false;
	switch( e.Type )
	{
		case InputEventType.TouchPressed:
		{
			_mousePosRaw = e.Pos;
			// hack - need to move to pos for this for non-mouse version - fixes tutorials and annoying anim for playback stuff
			MoveMouse( in _mousePosRaw ); // so mouse click is in the correct place
			handled = MouseButtonPressed( e.ButtonOrFingerNumber, true, false, true ); // pressed
			// The timestamp is set after the press is handled. Mouse events made from this touch
			// are blocked until the matching end or cancel clears it.
			_touchInputTime = System.DateTime.Now;
		}
		break;

		case InputEventType.TouchMoved:
		{
			_mousePosRaw = e.Pos;
  			MoveMouse( in e.Pos );
			_touchInputTime = System.DateTime.Now;
		}
		break;

		case InputEventType.TouchTapEnded:
		{
			_mousePosRaw = e.Pos;
			// hack - need to move to pos for this for non-mouse version - fixes tutorials and annoying anim for playback stuff
			MoveMouse( in _mousePosRaw, true ); // hack - so mouse click is in the correct place // true - fromTapPressed
			handled = MouseButtonPressed( e.ButtonOrFingerNumber, false, true, true ); // released // fromTapEnd = true, fromTouchEvent = true
			_touchInputTime = null;
		}
		break;

		case InputEventType.TouchMoveEnded:
		{
			_mousePosRaw = e.Pos;
			// hack - need to move to pos for this for non-mouse version - fixes tutorials and annoying anim for playback stuff
			MoveMouse( in _mousePosRaw );
      		handled = MouseButtonPressed( e.ButtonOrFingerNumber, false, false, true ); // move ended for dragging - no point telling which tap it is, was very possibly not the first
			_touchInputTime = null;
		}
		break;

		case InputEventType.TouchCancelled:
		{
			_touchInputTime = null;
		}
		break;

		case InputEventType.BackButton:
		{
			// The back action fires on release only, as in MWin; the press is only consumed.
			handled = e.PressedOrRepeat || BackButtonPressed();
		}
		break;

		case InputEventType.MenuButton:
		{
			handled = MenuButtonPressed();
		}
		break;

		case InputEventType.MouseMove:
		{
			// While a touch is in progress, mouse events are ignored. A touch press sets the
			// timestamp and a tap or move end clears it. This stops one touch being handled twice,
			// once as touch and once as the mouse event made from it.
			if( _touchInputTime == null )
			{
				_mousePosRaw = e.Pos;
				MoveMouse( in e.Pos );
				// On mobile, a mouse press becomes a drag (state 2) once the pointer has moved
				// more than 4 pixels on either axis. This is only checked after 0.15 s from the
				// press, so small jitter just after touching down does not cancel a tap.
				if( Engine.Platform.IsMobile() && _mouseMovedDuringPress == 1 && _program._currentTime > ( _mousePressTime + 0.15 ) ) // 1 = pressed while on the mouse, not by another press since the mouse down that was started was on
				{
					if( Engine.Math.Fabs( e.Pos.X - _mousePressPos.X ) > 4.0f || Engine.Math.Fabs( e.Pos.Y - _mousePressPos.Y ) > 4.0f ) // if the mouse was moved too far, 2 = cancel as it has moved too far
					{
						_mouseMovedDuringPress = 2;
					}
				}
			}
		}
		break;

		case InputEventType.MouseButtonPressed:
		{
			if( _touchInputTime == null )
			{
				if( Engine.Platform.IsMobile() )
				{
					// State 1 means the press has not moved since the mouse went down. Its release
					// is then sent as a tap end, the same as a touch tap.
					if( _mouseMovedDuringPress == 1 ) // needed to work properly with tutorials
					{
						MoveMouse( in _mousePosRaw, true ); // needed to work properly with tutorials - hack - need to move to pos for this for non-mouse version - fixes tutorials and annoying anim for playback stuff
						handled = MouseButtonPressed( e.ButtonOrFingerNumber, e.PressedOrRepeat, true, false );
					}
					else
					{
						MoveMouse( in _mousePosRaw ); // needed to work properly with tutorials
						handled = MouseButtonPressed( e.ButtonOrFingerNumber, e.PressedOrRepeat, false, false ); // intentionally without tapEnd
					}
					if( e.PressedOrRepeat ) // started
					{
						_mouseMovedDuringPress = 1;
						_mousePressPos.X = _mousePosRaw.X;
						_mousePressPos.Y = _mousePosRaw.Y;
						_mousePressTime = _program._currentTime;
					}
					else // stopped
					{
						_mouseMovedDuringPress = 0;
					}
				}
				else
				{
					handled = MouseButtonPressed( e.ButtonOrFingerNumber, e.PressedOrRepeat, false, false ); // intentionally without tapEnd and fromTouchEvent
				}
			}
			else
			{
				// If the timestamp is more than 2 s old when a mouse release arrives, it is
				// cleared. Without this, a touch whose end event never came would block mouse
				// input for good.
				if( ( e.PressedOrRepeat == false ) && ( System.DateTime.Now >= _touchInputTime.Value.AddSeconds( 2 ) ) )
				{
					Log.Warning( "Turning off touch pressed flag." );
					_touchInputTime = null;
				}
			}
		}
		break;
	}
	return( handled );
}

/// <summary>
/// On mobile, button 0 is checked for a double tap first. A second press within DOUBLE_CLICK_TIME
/// (0.3 s) of the last press goes to the game as a double click. If the game takes it, the matching
/// release is swallowed so the card is not also dropped or moved.
/// </summary>
public bool MouseButtonPressed( sbyte button, bool down, bool fromTapEnd, bool fromTouchEvent, bool fromController = false )
{
	if( Engine.Platform.IsMobile() )
	{
		if( button == 0 )
		{
			// This swallows only the first release after a double tap that was handled, then
			// clears the flag.
			if( _ignoreNextMouseUp == true && down == false )
			{
				_ignoreNextMouseUp = false;
				return( true ); // handled
			}
			if( down == true && ( _program._currentTime < ( _lastPressedTime + DOUBLE_CLICK_TIME ) ) ) // double click - this is for mobile only
			{
				if( _tutorials.AllowGameMenuToOperate() && _gen.MouseButtonDoubleClicked() ) // need to allow Tut to block this functionality
				{
					_ignoreNextMouseUp = true;
					return( true ); // handled
				}
			}
			else if( down == true )
			{
				// Only a single press records its time. A press that was taken as a double click
				// leaves the time alone, so a third quick tap is not a second double click.
				_lastPressedTime = _program._currentTime;
			}
		}
		if( _gameState == SolGame.GameState.Playing && _mwin.GetCurrentScreen() == SolScreens.InGameScreenId )
		{
			if( _animPlayer.IsPlaying() )
			{
				_animPlayer.MouseButtonPressed( button, down, fromTapEnd );
				return( true ); // handled
			}
			if( _tutorials.MouseButtonPressed( button, down ) )
				return( true ); // handled
			if( !_gen.GenCurrent.GameOver )
			{
				_anim.ClearLastActionTime();
				_gen.MouseButtonPressed( button, down, false, fromTapEnd );
				if( _anim.IsLastActionTimeSet() == true )
				{
					// When the press started a card animation, the last press time is set back by
					// DOUBLE_CLICK_TIME. A tap straight after the animation then can't count as a
					// double click. For example, with the current time at 10.0 the stored time
					// becomes 9.7, so a press at 10.1 is past 9.7 + 0.3.
					_lastPressedTime = _program._currentTime - DOUBLE_CLICK_TIME;
				}
				if( down == false )
				{
					_scores.CalcCurGameScore();
				}
			}
			else if( _tutorials.AreOn() == false ) // only do score on game over
			{
				_scores.ReadCurrentGameScores();
				bool submitOnlineScore = false;
				int betterScoreRangeNum = 0;
				Options.UserSingleGameOptions userGameOpts = _options.GetGameOptionsForCurrentGame();
				// A game score of zero or less counts as no score. Then no range is picked and
				// range 0 is used for the message text.
				if( userGameOpts != null && userGameOpts.GameScore > 0 )
				{
					// The first range whose stored best is missing or lower than this score is
					// used, and later ranges are not looked at. So the message names the earliest
					// range the score improves on.
					for( int range = 0; range < _scores.GetScores().NUM_RANGES; range++ ) // find ranges this would be ok for
					{
						BrasaRix.Scores.Score currentHigh = _scores.GetUsersBestScoreForCurrentGameNotLastScore( ( BrasaRix.Scores.Range )range );
						if( submitOnlineScore == false )
						{
							if( currentHigh == null || currentHigh.Score() < userGameOpts.GameScore )
							{
								submitOnlineScore = true;
								betterScoreRangeNum = range;
							}
						}
					}
				}
				else
				{
					Log.Error( "No last game score." );
				}
				string scoreStr = Languages.GetStringFromTokenWithArg( "Scores_YouScoredX", _scores.GetGameScoreStr().Text );
				string timeStr = Languages.GetStringFromTokenWithArg( "Scores_InATimeOfX", _gameTime.GetTimeStr().Text );
				string rangeStr = Languages.GetStringFromTokenWith2Args( "Scores_ThisIsYourBestXScoreForY", BrasaRix.Scores.RangesAdjStrs[betterScoreRangeNum], _gen.GetCurrentGameName() );
				if( scoreStr != null && timeStr != null && rangeStr != null )
				{
					string msg;
					if( submitOnlineScore )
					{
						msg = _user.GetNameForDisplay( true ) + ", " + scoreStr + " " + timeStr + ".\n\n" + rangeStr + "\n\n" + Engine.Languages.LS( "Scores_SubmitScoreQuestion" )?.ToString();
					}
					else
					{
						msg = _user.GetNameForDisplay( true ) + ", " + scoreStr + " " + timeStr + ".\n\n" + Engine.Languages.LS( "Score_BetterScoreExists" )?.ToString();
					}
					_inGameCC.MainCB();
					_mwin.GotoScreen( SolScreens.ScoresScreenId );
					if( _mwin.PopupIsOn() == false )
					{
						if( submitOnlineScore == true )
						{
							_mwin.PopupOkCancel( null, msg, _screens.GetScoresCC().AddOnlineAfterPopupCB );
						}
						else
						{
							_mwin.PopupMessage( msg );
						}
					}
				}
				// After game over, a press always shows the score screen and counts as handled,
				// even when a language string is missing and no popup is shown.
				return( true ); // handled
			}
		}
	}
	return( false ); // not handled
}

public void MoveMouse( in Vector2 pos, bool fromTapEnd = false )
{
	// Two positions are kept. The screen position goes to gameplay and playback, and the ratio
	// position to the menus and callers of GetMousePos.
	_mousePosScreen = _program.ChangeMousePosScreenForOrientation( pos );
	_mousePos = _program.ChangeMousePosRatioedForOrientation( pos );
	ResetMouseMoveTime();
	if( _mwin.IsOn() )
	{
		FourCharId mwinCurScreen = _mwin.GetCurrentScreen();
		if( mwinCurScreen == SolScreens.InGameScreenId )
		{
			if( Engine.Platform.IsMobile() && _gameState == SolGame.GameState.Playing )
			{
				if( _animPlayer.IsPlaying() == true )
				{
					_animPlayer.MoveMouse( _mousePosScreen.X, _mousePosScreen.Y, fromTapEnd );
					return;
				}
				if( _tutorials.MoveMouse() == false )
				{
					_gen.MoveMouse( in _mousePosScreen, fromTapEnd );
					return;
				}
			}
		}
		else
		{
			if( mwinCurScreen == SolScreens.GameOverScreenId )
			{
				_screens.GetGameOverCC().MouseMoved();
				return;
			}
			else if( mwinCurScreen == SolScreens.PlayerScreenId )
			{
				_screens.GetPlayerCC().MouseMoved();
				return;
			}
		}
	}
	else
	{
		if( _gameState == SolGame.GameState.Playing )
		{
			if( _animPlayer.IsPlaying() == true )
			{
				_animPlayer.MoveMouse( _mousePosScreen.X, _mousePosScreen.Y, fromTapEnd );
				return;
			}
			if( _tutorials.MoveMouse() == false )
				_gen.MoveMouse( in _mousePosScreen, fromTapEnd );
		}
	}
}

public void ResetMouseMoveTime()
{
}

private void GameAfterEscapePressedWindowedCB( Engine.GUI.MWin.PopupResult popupResult )
{
	if( popupResult == Engine.GUI.MWin.PopupResult.Cancel )
	{
		return;
	}
	Engine.Misc.CloseProgram( _program, 0 );
}

public bool BackButtonPressed()
{
	// During play, back returns to the menus even when a popup is up. The notice is only added
	// when no other popup is showing.
	if( _gameState == SolGame.GameState.Playing )
	{
		if( ( GetScreens( false ).AreOn() == false ) || ( GetScreens( false ).GetCurrentScreen() == SolScreens.InGameScreenId ) )
		{
			if( _mwin.PopupIsOn() == false )
			{
				_mwin.PopupNoticeShowItAndRemoveIt( null, Languages.LS( "Misc_ReturningToMenus" )?.Text );
			}
			_gameMenu.ReturnToMainMenu( SolGameMenu.GameMenuRmmType.FromEscapePress );
			return( true );
		}
	}
	if( _mwin.IsOn() == true )
	{
		if( _mwin.PopupIsOn() == true )
		{
			_mwin.PopupTurnOffAndCallCancelOrNoCB();
			return( true );
		}
		if( _screens.AreOn() == true )
		{
			if( _screens.GetCurrentScreen() == SolScreens.MainScreenId ) // if in the main menu, pressing escape exits!
			{
				_mwin.PopupOkCancel( null, Languages.LS( "Main_ExitMsg" )?.Text, GameAfterEscapePressedWindowedCB );
				return( true );
			}
			else if( _screens.GetCurrentScreen() == SolScreens.PlayerScreenId )
			{
				_gameMenu.ReturnToMainMenu( SolGameMenu.GameMenuRmmType.FromEscapePress );
				return( true );
			}
		}
		// Failing that, back presses the shown escape or hide button of the active window. If the
		// collection has exactly one window, that window is used even when it isn't active.
		Engine.GUI.Collection coll = _mwin.GetDesktop().GetActiveCollection();
		if( coll != null )
		{
			Engine.GUI.Window active = coll.GetActiveWindow();
			if( active == null && coll.GetNumWindows() == 1 )
				active = coll.GetFirstWindow();
			if( active != null && active.GetEscapeButton() != null && active.GetEscapeButton().IsShown() == true )
			{
				active.SendButtonCallCallbackMessage( active.GetEscapeButton(), true );
				return( true );
			}
			if( active != null && active.GetHideButton() != null && active.GetHideButton().IsShown() == true )
			{
				active.SendButtonCallCallbackMessage( active.GetHideButton(), true );
				return( true );
			}
		}
	}
	Log.Error( "Back button not handled [" + _screens.AreOn().ToString() + ", " + _gameState.ToString() + ", " + _screens.GetCurrentScreen().ToString() + "]." );
	return( false );
}

/// <summary>
/// Menu-button state: _gmbpShowedMenu means this button showed the bar and its next press hides it.
/// _gmbpWentToOptionsScreen is 1 when options were opened from play and 2 when opened from the main
/// menu. A later press on the options screen then goes back.
/// </summary>
public bool MenuButtonPressed()
{
	if( _gameState == SolGame.GameState.Playing )
	{
		if( _viewport.AreMenuAndStatsbarBeingShown() == false ) // if the menu is forced off, it tab turn on
		{
			_viewport.ShowMenuAndStatsbar( 1 );
			_gmbpShowedMenu = true;
			return( true );
		}
		if( _mwin.GetCurrentScreen() == SolScreens.InGameScreenId )
		{
			if( _gmbpShowedMenu == true )
			{
				_viewport.HideMenuAndStatsbar( 1 );
				_gmbpShowedMenu = false;
			}
			else
			{
				_gmbpWentToOptionsScreen = 1;
				_inGameCC.OptionsCB();
			}
			return( true );
		}
		else if( _mwin.GetCurrentScreen() == BrasaRix.Modules.ModulesScreens.OptionsScreenId && ( _gmbpWentToOptionsScreen > 0 || _gmbpShowedMenu == true ) )
		{
			_gmbpWentToOptionsScreen = 0;
			_screens.GetModulesScreens().GetOptionsCC( false ).BackCB( true, false );
			if( _gmbpShowedMenu == true && _mwin.GetCurrentScreen() == SolScreens.InGameScreenId )
			{
				_viewport.HideMenuAndStatsbar( 1 );
				_gmbpShowedMenu = false;
			}
			return( true );
		}
	}
	else
	{
		if( _mwin.IsOn() )
		{
			if( _mwin.GetCurrentScreen() == SolScreens.MainScreenId )
			{
				_gmbpWentToOptionsScreen = 2;
				_screens.GetMainCC().MenuButtonPressed();
				return( true );
			}
			else
			if( _mwin.GetCurrentScreen() == SolScreens.AboutScreenId ||
				_mwin.GetCurrentScreen() == SolScreens.GameScreenId ||
				_mwin.GetCurrentScreen() == SolScreens.ScoresScreenId ||
                _mwin.GetCurrentScreen() == SolScreens.StatsScreenId ||
                _mwin.GetCurrentScreen() == SolScreens.HelpScreenId ||
                _mwin.GetCurrentScreen() == SolScreens.FriendsScreenId ||
                _mwin.GetCurrentScreen() == SolScreens.VideosScreenId ||
				_mwin.GetCurrentScreen() == SolScreens.GameAdsScreenId
                )
			{
				_mwin.GotoScreen( SolScreens.MainScreenId );
				_screens.GetMainCC().MenuButtonPressed();
				return( true );
			}
			else
			if( _mwin.GetCurrentScreen() == SolScreens.GameOverScreenId )
			{
				if( _viewport.AreMenuAndStatsbarBeingShown() == false )
				{
					_viewport.ShowMenuAndStatsbar( 1 );
					_gmbpShowedMenu = true;
				}
				else if( _gmbpShowedMenu == true )
				{
					_viewport.HideMenuAndStatsbar( 1 );
					_gmbpShowedMenu = false;
				}
				else
				{
					_inGameCC.OptionsCB();
				}
				return( true );
			}
			else if( _mwin.GetCurrentScreen() == SolScreens.InGameScreenId )
			{
				if( _gmbpShowedMenu == true )
				{
					_viewport.HideMenuAndStatsbar( 1 );
					_gmbpShowedMenu = false;
				}
				else
				{
					_inGameCC.OptionsCB();
				}
				return( true );
			}
			else
			if( _mwin.GetCurrentScreen() == BrasaRix.Modules.ModulesScreens.OptionsScreenId )
			{
				if( _gmbpWentToOptionsScreen > 0 || _gmbpShowedMenu == true )
				{
					_gmbpWentToOptionsScreen = 0;
					_screens.GetModulesScreens().GetOptionsCC( false ).BackCB( true, false );
					if( _gmbpShowedMenu == true && _mwin.GetCurrentScreen() == SolScreens.InGameScreenId )
					{
						_viewport.HideMenuAndStatsbar( 1 );
						_gmbpShowedMenu = false;
					}
					return( true );
				}
			}
		}
	}
	return( false );
}

public void Render()
{
	if( _program._graphics == null ) // detect graphics error
	{
		return;
	}
	if( Engine.Platform.IsMobile() )
	{
		RenderMobile();
	}
	else if( _mwin.IsOn() )
	{
		RenderMWinOn();
		_mwin.RenderMain();
		RenderMWinOnPostMWin();
		_mwin.RenderPopups();
		_mwin.RenderComplete();
		RenderMWinOnPostMWinPopups();
	}
	else
	{
		RenderMWinOff();
	}
	_awards.GetAwards().Render();
}

public void RenderMWinOff()
{
	switch( _gameState )
	{
		case GameState.Splash:
			break;

		case GameState.UserMenus:
			break;

		case GameState.MainMenu:
			break;

		case GameState.Playing:
		{
			RenderGame();
		}
		break;
	}
}

public void RenderGame()
{
	if( _animPlayer.IsPlaying() )
	{
		if( Engine.Platform.IsMobile() )
		{
			RenderPlayingBackground( false );
			_misc.RenderPreCards();
			_animPlayer.SetViewport();
		}
		else
		{
			_animPlayer.SetViewport();
			RenderPlayingBackground( false );
			_misc.RenderPreCards();
		}
	}
	else if( _gen.GenCurrent.GameOver && ( _gen.CurrentGame == _gen.GG_POKER_SQUARE || _gen.CurrentGame == _gen.GG_POKER_SHUFFLE ) )
	{
		_program._graphics.SetViewportFullScreen();
		RenderPlayingBackground( false );
		_misc.RenderPreCards();
	}
	else
	{
		RenderPlayingBackground( false );
		_misc.RenderPreCards();
	}
	_effects.RenderMWinOff();
	_tutorials.RenderPreCards();
	_cards.PrepareToRender();
	_gen.Render();
	_anim.Render();
	_cards.RestoreAfterRendering();
	if( _animPlayer.IsPlaying() )
	{
		_animPlayer.RestoreViewport();
	}
	_misc.RenderPostCards();
	_misc.RenderScoreAndTime();
	_tutorials.RenderPostCards();
	_animPlayer.RenderPostCards();
}

public void RenderPlayingBackground( bool forOptionsScreen )
{
	bool isMobile = Engine.Platform.IsMobile();
}

public void RenderForMenus( in Engine.Dimension area, bool renderBackgroundAlso )
{
	// The menu preview fan is built once with five face-up cards and a face-down nine of hearts.
	// It is rebuilt after DestroyUserGraphics clears it.
	if( _cardGroupForMenus == null )
	{
		if( _cards == null )
			return;
		_cardGroupForMenus = new CardGroup( _cards );
		_cardGroupForMenus.Setup( _cards, "CardGroupForMenus", 52, 0, true, true, 0.0f, 0.0f, 0.0f, true, CardGroup.AlignType.HorzSpreadFan1, 6, ( Platform.IsTablet() ? 1.2f : 1.2f ), 0.0f, ( Platform.IsTablet() ? 1.2f : 1.2f ), 0.0f, false, 0, 0 );
		_cardGroupForMenus.SetSpreadFan1Vars( 2.0f, 1.5f, Platform.IsPhone() );
		_cardGroupForMenus.AddCard( true, CardsCore.Cards.Suit.Hearts, CardsCore.Cards.Rank.AceHigh, 0 );
		_cardGroupForMenus.AddCard( true, CardsCore.Cards.Suit.Spades, CardsCore.Cards.Rank.King, 0 );
		_cardGroupForMenus.AddCard( true, CardsCore.Cards.Suit.Diamonds, CardsCore.Cards.Rank.Queen, 0 );
		_cardGroupForMenus.AddCard( true, CardsCore.Cards.Suit.Clubs, CardsCore.Cards.Rank.Jack, 0 );
		_cardGroupForMenus.AddCard( true, CardsCore.Cards.Suit.Hearts, CardsCore.Cards.Rank.Ten, 0 );
		_cardGroupForMenus.AddCard( false, CardsCore.Cards.Suit.Hearts, CardsCore.Cards.Rank.Nine, 0 );
		foreach( CardsCore.Card card in _cardGroupForMenus._cards )
		{
			Vector3? pos = null;
			Vector3? rot = null;
			Vector3? scale = new Vector3( 1.0f, 1.1f, 1.0f );
			card.SetPosRotAndScale( pos, rot, scale );
		}
		_cardGroupForMenus.UpdateAfterScaleChange( _cards );
	}
	else
	{
		// The spread settings are set again on every call, so a phone or tablet layout change is
		// picked up without rebuilding the group.
		_cardGroupForMenus.SetSpreadFan1Vars( 2.0f, 1.5f, Engine.Platform.IsPhone() );
	}
	GetCameras()?.SetView( -1, default( float? ) );
	_program._graphics.SetViewportToSizeWithOrientationRatioed( area );
	_program._graphics.PrepareFor2DWithOrientation();
	_program._graphics.BeginRendering();
	if( renderBackgroundAlso )
	{
		RenderPlayingBackground( true );
	}
	_misc.RenderPreCards( renderBackgroundAlso );
	_program._graphics.EndRendering();
	_program._graphics.RestoreAfter2D();
	_cards.PrepareToRender();
	_cardGroupForMenus.Render();
	_cards.RestoreAfterRendering();
	_misc.RenderPostCards();
	// The viewport goes back to full screen at the end, so GUI drawn later is not clipped to the
	// preview area.
	_program._graphics.SetViewportFullScreen();
}

private CardGroup _cardGroupForMenus = null;

public void RenderMWinOn() // not used in mobile
{
	if( _ago.IsOn() )
	{
		_ago.Render();
		return;
	}
	switch( _gameState )
	{
		case GameState.Unset:
		case GameState.Splash:
		case GameState.UserMenus:
			DrawMenuBackground();
		break;

		case GameState.MainMenu:
			DrawMenuBackground();
		break;

		case GameState.Playing:
			RenderMWinOff();
		break;

	}
	_screens.Render( Engine.GUI.RenderStage.PreMWin );
}

public void RenderMWinOnPostMWin()
{
	_screens.Render( Engine.GUI.RenderStage.PostMWin ); // 3d stuff
}

public void RenderMWinOnPostMWinPopups()
{
	_screens.Render( Engine.GUI.RenderStage.PostMWinPopups ); // 3d stuff
}

public void RenderMobile()
{
	if( Engine.Platform.IsDesktop() )
	{
		_program._graphics.TurnOffLighting();
	}
	switch( _gameState )
	{
		case GameState.Unset:
		case GameState.Splash:
		case GameState.UserMenus:
			DrawMenuBackground();
		break;

		case GameState.MainMenu:
		if( !_setsCC.DrawBackgroundForMenusMobile() )
			DrawMenuBackground();
		break;

		case GameState.Playing:
		{
			if( _ago.IsOn() )
			{
				_ago.Render();
			}
			else
			{
				if( _screens.GetCurrentScreen() == SolScreens.FullInfoScreenId ) // so the tabs on the full info screen have the correct display
				{
					_program._graphics.ClearScreenBuffer();
				}
				RenderMWinOff();
			}
		}
		break;
	}
	if( _mwin.IsOn() )
	{
		_screens.Render( Engine.GUI.RenderStage.PreMWin );
		_program._graphics.PrepareFor2DWithOrientation();
		_program._graphics.EnableDefaultBlendingType();
		if( _screens.GetCurrentScreen() == SolScreens.PopupScreenId )
		{
			_program._graphics.SetViewportFullScreen();
		}
		else if( _gen.GenCurrent.GameOver == false )
		{
			_viewport.RenderBarsAndSetupRenderViewport();
		}


		// The GUI collections are drawn in their own pass, so the darken effect does not fade the
		// poker cards.
		_program._graphics.BeginRendering(); // needed else the darken effect fades the Pok cards too

		foreach( Collection collection in _mwin._desktop._collections )
		{
			if( collection != null )
			{
				// The popup, status bar and in-game bar collections are skipped here. The popup
				// collection is drawn after the 3d pass so it stays on top.
				if( collection == _mwin._popupColl ||
					collection == _screens._statbarCC._coll ||
					collection == _inGameCC._collection )
				{
					// prevent from processing - processed later on
				}
				else
				{
					if( collection.IsActive() == true && _mwin.GetDesktop()._darkenBeforeRenderingActive == true )
					{
						_mwin._screenFade.DarkenScreen( _mwin.GetDesktop()._darkenAmount );
					}
					collection.Render();
				}
			}
		}
		_program._graphics.EndRendering();
		// A popup screen used the full-screen viewport, so the game viewport is put back
		// afterwards.
		if( _screens.GetCurrentScreen() == SolScreens.PopupScreenId )
		{
			_viewport.SetGameViewport();
		}
		_program._graphics.DisableBlending();
		_screens.Render( Engine.GUI.RenderStage.PostMWin ); // 3d stuff
		_program._graphics.SetTransformMatrixIdentity();
		if( _mwin._popupColl != null )
		{
			_program._graphics.BeginRendering();
			if( _mwin._popupColl.IsActive() == true && _mwin.GetDesktop()._darkenBeforeRenderingActive == true )
			{
				_mwin._screenFade.DarkenScreen( _mwin.GetDesktop()._darkenAmount );
			}
			_mwin._popupColl.Render();
			_program._graphics.EndRendering();
		}
		_screens.Render( Engine.GUI.RenderStage.PostMWinPopups );
		_mwin.RenderComplete();
		_program._graphics.RestoreAfter2D();
	}
}

public void DrawMenuBackground()
{
	bool restoreNoLighting = _program._graphics.TurnOnLightingIfNeeded();
	_modules.MenuBackgroundRender( _mwin );
	if( restoreNoLighting == true )
	{
		_program._graphics.TurnOffLighting();
	}
}

public void Tick()
{
	_sound.Tick();
	_awards.GetAwards().Tick();
	if( _mwin.IsOn() )
	{
		TickMWinOn();
	}
	else
	{
		TickMWinOff();
	}
}

public bool TickMWinOff()
{
	bool effectIsOn = _effects.TickMWinOff();
	if( Platform.IsDesktop() )
	{
		_misc.Tick( false );
	}
	else
	{
		_misc.Tick( false );
	}
	switch( _gameState )
	{
		case GameState.Unset:
			break;

		case GameState.Splash:
			break;

		case GameState.UserMenus:
			break;

		case GameState.MainMenu:
			return( true );

		case GameState.Playing:
		{
			_gen.Tick();
			_gameTime.Tick();
			_tutorials.Tick();
			_viewport.Tick();
			// While any effect, animation, game-over animation or tutorial is running, the faster
			// frame rate is kept.
			if( effectIsOn == true || _anim.IsOn() == true || _ago.IsOn() == true || _tutorials.AreOn() == true )
			{
				_program.KeepUsingFasterFrameRate();
			}
		}
		break;
	}
	return( true );
}

public bool TickMWinOn()
{
	_effects.TickMWinOn();
	_modules.MenuBackgroundTick();
	if( _screens.Tick() == false )
	{
		return( false );
	}
	// The game still ticks during the game-over animation while the GUI is up, so the animation
	// moves forward.
	if( _ago.IsOn() == true )
	{
		_gen.Tick();
	}
	if( Engine.Platform.IsDesktop() )
	{
		_misc.Tick( true );
	}
	else
	{
		_misc.Tick( true );
	}

	switch( _gameState )
	{
		case GameState.Unset:
		break;

		case GameState.Splash:
		break;

		case GameState.UserMenus:
		break;

		case GameState.MainMenu:
		break;

		case GameState.Playing:
		{
			// During playback, or on the mobile in-game screen, the game runs its normal tick,
			// because the GUI sits on top of live play.
			if( _animPlayer.IsPlaying() == true )
			{
				TickMWinOff();
				break;
			}
			if( Engine.Platform.IsMobile() == true )
			{
				if( _mwin.GetCurrentScreen() == SolScreens.InGameScreenId )
				{
					TickMWinOff();
				}
			}
		}
		break;
	}
	return( true );
}

public struct DebugGeneralSettings
{
	public sbyte LayoutsOn;
	public sbyte ActivateExp1DLC;
	public sbyte ActivateDecksDLC;
	public sbyte Awards;
}

public struct DebugGraphicsSettings
{
	public bool HideBackgrounds;
	public sbyte ShowFrameRate;
	public sbyte ShowCursor;
	public bool CardsFaceUp;
}

public struct DebugPlayingSettings
{
	public sbyte Anims;
	public sbyte TestQuickMoves;
	public sbyte TestGameOver;
	public sbyte RunTest;
}

public struct DebugSettings
{
	public bool Setup; // have the settings been set up?
	public DebugGeneralSettings General;
	public DebugStartupSettings Startup;
	public DebugGraphicsSettings Graphics;
	public DebugPlayingSettings Playing;
}

public enum DebugStartType
{
	Unset,
	NewGame,
	Options,
	About,
	Logs,
	Videos,
	Awards,
	Stats,
	EditDeck,
	Contacts,
	NumStartupTypes
}

public struct DebugStartupSettings
{
	public DebugStartType StartType;
}

[System.Reflection.Obfuscation]
public enum GameState
{
	Unset = -1,
	Splash,
	UserMenus,
	MainMenu,
	Playing
}
}
}

/*
 * Lays out the mobile screen around a menu bar and a status bar that can slide or fade out of the
 * way. Tick moves the 0..1 show levels of both bars toward hidden or shown, based on the shared
 * deadline _hideTime, and calls Update whenever a level changed. Update turns those levels and the
 * user options into bar heights in a virtual 640x480 space, then into pixel viewports and menu
 * texture positions. RenderBarsAndSetupRenderViewport draws the bars and a one-time hint message,
 * then applies the game viewport. Show/Hide only move the deadline (or snap levels), and most
 * methods do nothing off mobile platforms.
 */
using SpriteFontPlus;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using GuiVarsPrefs = Solitaire.GUI.GuiVarsPrefs;
using Engine;
using Microsoft.Xna.Framework.Input;

namespace Solitaire.Core {
////////////////////////////////////////////////////////////////////////////////////////////////////
////////////////////////////////////////////////////////////////////////////////////////////////////

public class SolViewport {
  /// <summary>
  /// Returned by reference, so callers can change the fields of GameViewportMobile in place rather
  /// than a copy.
  /// </summary>
  public ref Viewport GetViewport() {
    return ref (GameViewportMobile);
  }

  /// <summary>
  /// Caches the collaborators and asserts that each exists. Both bars start fully shown (on, level
  /// 1). The viewports are 99x99 placeholders until Update runs, which it skips while no user is
  /// loaded.
  /// </summary>
  public SolViewport( SolGame game ) {
    _game = game;
    Engine.Log.Assert( _game != null, "No game." );
    _program = _game.GetProgram();
    Engine.Log.Assert( _program != null, "No program." );
    _mwin = _game.GetMWin();
    Engine.Log.Assert( _mwin != null, "No mwin." );
    _inGameCC = _game.GetScreens().GetInGameCC();
    Engine.Log.Assert( _inGameCC != null, "No inGameCC." );
    _statbarCC = _game.GetScreens().GetStatbarCC();
    Engine.Log.Assert( _statbarCC != null, "No statbarCC." );

    GameViewportMobile = new Viewport( 0, 0, 99, 99 );

    _menubarOn = true;
    _statbarOn = true;

    _menubarLevel = 1.0f;
    _statbarLevel = 1.0f;

    _menubarH = 0.0f;

    _statsbarH = 0.0f;
    _statsbarHExtra = 0.0f;

    _sbViewport = new Viewport( 0, 0, 99, 99 );

    _hideTime = 0.0;
    _showMsg = 0;
    _showedMsg = false;
    _showMsgBlend = 0;
    _showMsgTime = 0.0;
    _showMsgToken = 0;

    _gameViewport2 = new Viewport( 0, 0, 99, 99 );
  }

  /// <summary>
  /// Recomputes all heights and viewports after the window resolution changes.
  /// </summary>
  public void PostResChange() {
    Update();
  }

  /// <summary>
  /// Moves the hide deadline on the program clock: a positive value gives 5 s and zero gives 2 s
  /// from now. A negative value only extends, so with the time at 10 and _hideTime at 14 the
  /// deadline stays 14, while _hideTime at 11 becomes 12.
  /// </summary>
  public void ShowMenuAndStatsbar( sbyte forLongTime ) {
    if ( !Engine.Platform.IsMobile() )
      return;

    if ( forLongTime > 0 ) {
      _hideTime = _game._program._currentTime + 5.0f;
    }
    else if ( forLongTime == 0 ) {
      _hideTime = _game._program._currentTime + 2.0f;
    }
    else {
      if ( _hideTime < _game._program._currentTime + 2.0f ) {
        _hideTime = _game._program._currentTime + 2.0f;
      }
    }
  }

  /// <summary>
  /// Puts the deadline 1 s in the past so the next Tick starts lowering the levels. With now==2 (or
  /// now==1 in fade mode), the levels of bars whose hide option is set snap to 0 at once. Tick then
  /// runs immediately to apply the change; other values leave the hiding to Tick's animation.
  /// </summary>
  public void HideMenuAndStatsbar( sbyte now ) {
    if ( !Engine.Platform.IsMobile() )
      return;

    _hideTime = _game._program._currentTime - 1.0f;
    if ( now==2 ||
         ( now==1 && DoBarsFade() ) ) {
      if ( _game.IsMenuHidden() ) {
        _menubarLevel = 0;
      }

      if ( _game.GetUserOptions().Misc.HideStatsbarMobile ) {
        _statbarLevel = 0;
      }

      Tick();
    }
  }

  /// <summary>
  /// Reports only the menu bar's on flag, which Tick clears once the menu level reaches 0.
  /// </summary>
  public bool AreMenuAndStatsbarBeingShown() {
    return _menubarOn;
  }

  public bool UseLargeMenuSize() {
    return ( _game.GetUserOptions().Misc.MenuSizeMobile != 0 );
  }

  /// <summary>
  /// Portrait heights are scaled by the window's narrow-screen ratio; landscape heights are used
  /// unchanged.
  /// </summary>
  float ApplyPortraitMult( float num ) {
    return num * _program._window._yNarrowscreenRatioForGUI;
  }

  float ApplyLandscapeMult( float num ) {
    return num;
  }

  /// <summary>
  /// Rebuilds the whole layout from the current levels and options. It reads user options, so it
  /// returns early until a user is loaded, leaving the previous viewports in place.
  /// </summary>
  public void Update() {
    if ( !Engine.Platform.IsMobile() )
      return;
    if ( !_game.IsUserLoaded() )
      return;

    bool hideStatsBarMobile = _game.GetUserOptions().Misc.HideStatsbarMobile;
    bool hideMenu = _game.IsMenuHidden();

    float hSB, hMB, hSB1, hSB2, hMB1, hMB2, hMB3, hMB4;
    // Picks the raw bar heights per device class, in units of the virtual 480-high screen.
    if ( Engine.Platform.IsTablet() ) {
      hSB1 = ApplyPortraitMult( VP_STATBAR_P_H_TABLET );
      hSB2 = ApplyLandscapeMult( VP_STATBAR_L_H_TABLET );

      hMB1 = ApplyPortraitMult( VP_MENUBAR_BIG_P_H_TABLET );
      hMB2 = ApplyPortraitMult( VP_MENUBAR_STD_P_H_TABLET );
      hMB3 = ApplyLandscapeMult( VP_MENUBAR_BIG_L_H_TABLET );
      hMB4 = ApplyLandscapeMult( VP_MENUBAR_STD_L_H_TABLET );
    }
    else {
      hSB1 = ApplyPortraitMult( VP_STATBAR_P_H_HANDHELD );
      hSB2 = ApplyLandscapeMult( VP_STATBAR_L_H_HANDHELD );

      hMB1 = ApplyPortraitMult( VP_MENUBAR_BIG_P_H_HANDHELD );
      hMB2 = ApplyPortraitMult( VP_MENUBAR_STD_P_H_HANDHELD );
      hMB3 = ApplyLandscapeMult( VP_MENUBAR_BIG_L_H_HANDHELD );
      hMB4 = ApplyLandscapeMult( VP_MENUBAR_STD_L_H_HANDHELD );
    }

    // In fade mode the bar keeps its full height and only its alpha changes. Otherwise the height
    // shrinks with the level, e.g. handheld portrait at level 0.5 gives 0.5 * 23 * ratio.
    if ( _program.IsOrientationPortraitOrPortraitUpsideDown() ) {
      if ( DoBarsFade() ) {
        hSB = hSB1;
      }
      else {
        hSB = _statbarLevel * hSB1;
      }
    }
    else {
      if ( DoBarsFade() ) {
        hSB = hSB2;
      }
      else {
        hSB = _statbarLevel * hSB2;
      }
    }

    // With no status bar collection loaded, the status bar takes no space.
    if ( _statbarCC._coll == null ) {
      hSB = 0.0f;
    }

    if ( _program.IsOrientationPortraitOrPortraitUpsideDown() ) {
      if ( UseLargeMenuSize() ) {
        hMB = hMB1;
      } else {
        hMB = hMB2;
      }
    }
    else {
      if ( UseLargeMenuSize() ) {
        hMB = hMB3;
      }
      else {
        hMB = hMB4;
      }
    }

    float menuH;
    if ( DoBarsFade() && hideMenu ) {
      menuH = hMB;
    }
    else {
      menuH = _menubarLevel * hMB;
    }

    float statH = hSB;

    // Check these in case not flat button bars
    if ( DoBarsFade() && hideMenu ) {
      menuH = 0;
    }

    // In fade mode, a bar whose hide option is set takes no space, so the game area runs under it
    // and the bar is drawn over the game.
    if ( DoBarsFade() && hideStatsBarMobile ) {
      statH = 0;
    }

    _statsbarH = statH;

    // When both bars hide by fading, the full status bar height is kept here. It still offsets the
    // menu position and the menu hit-test at the bottom of the screen.
    if ( hideStatsBarMobile && hideMenu && DoBarsFade() ) {
      _statsbarHExtra = hSB;
    }
    else {
      _statsbarHExtra = 0;
    }

    // Converts virtual units to pixels: with a 960-pixel-high window, sy is 2, so statH 23 plus
    // menuH 43 takes 132 pixels.
    var sy = _program._window.Size.H / 480.0f;
    var sx = _program._window.Size.W / 480.0f;

    // GameViewportMobile ignores rotation: bars at the bottom only shorten it, and a top menu
    // pushes it down by the menu height.
    if ( IsMenuAtBottom() ) {
      switch ( _program.GetOrientationAlt() ) {
        case Engine.Program.Orientation.Portrait:
        case Engine.Program.Orientation.PortraitUpsideDown:
        case Engine.Program.Orientation.LandscapeLeft:
        case Engine.Program.Orientation.LandscapeRight: {
           GameViewportMobile.X = 0;
           GameViewportMobile.Y = 0;
           GameViewportMobile.Width = _program._window.Size.W;
           GameViewportMobile.Height = (int)( _program._window.Size.H - GameViewportMobile.Y - ( statH + menuH ) * sy );
           }
           break;
      }
    }
    else {
      switch ( _program.GetOrientationAlt() ) {
        case Engine.Program.Orientation.Portrait:
        case Engine.Program.Orientation.PortraitUpsideDown:
        case Engine.Program.Orientation.LandscapeLeft:
        case Engine.Program.Orientation.LandscapeRight: {
           GameViewportMobile.X = 0;
           GameViewportMobile.Y = (int)( menuH * sy );
           GameViewportMobile.Width = _program._window.Size.W;
           GameViewportMobile.Height = (int)( _program._window.Size.H - GameViewportMobile.Y - statH * sy );
           }
           break;
      }
    }

    // Greater than classic screen drop or rise to allow control and buttons
    if ( IsMenuAtBottom() ) {
      switch ( _program.GetOrientationAlt() ) {
        case Engine.Program.Orientation.Portrait: {
           _gameViewport2.X = 0;
           _gameViewport2.Y = 0;
           _gameViewport2.Width = _program._window.Size.W;
           _gameViewport2.Height = (int)( _program._window.Size.H - _gameViewport2.Y - ( statH + menuH ) * sy );
           }
           break;
        case Engine.Program.Orientation.PortraitUpsideDown: {
           _gameViewport2.X = 0;
           _gameViewport2.Y = (int)( ( statH + menuH ) * sy );
           _gameViewport2.Width = _program._window.Size.W;
           _gameViewport2.Height = _program._window.Size.H - _gameViewport2.Y;
           }
           break;
        case Engine.Program.Orientation.LandscapeLeft: {
           _gameViewport2.X = (int)( ( statH + menuH ) * sx );
           _gameViewport2.Y = 0;
           _gameViewport2.Width = _program._window.Size.W - _gameViewport2.X;
           _gameViewport2.Height = _program._window.Size.H;
           }
           break;
        case Engine.Program.Orientation.LandscapeRight: {
           _gameViewport2.X = 0;
           _gameViewport2.Y = 0;
           _gameViewport2.Width = (int)( _program._window.Size.W - _gameViewport2.X - ( statH + menuH ) * sx );
           _gameViewport2.Height = _program._window.Size.H;
           }
           break;
      }
    }
    else {
      switch ( _program.GetOrientationAlt() ) {
        case Engine.Program.Orientation.Portrait: {
           _gameViewport2.X = 0;
           _gameViewport2.Y = (int)( menuH * sy );
           _gameViewport2.Width = _program._window.Size.W;
           _gameViewport2.Height = (int)( _program._window.Size.H - _gameViewport2.Y - statH * sy );
           }
           break;
        case Engine.Program.Orientation.PortraitUpsideDown: {
           _gameViewport2.X = 0;
           _gameViewport2.Y = (int)( statH * sy );
           _gameViewport2.Width = _program._window.Size.W;
           _gameViewport2.Height = (int)( _program._window.Size.H - _gameViewport2.Y - menuH * sy );
           }
           break;
        case Engine.Program.Orientation.LandscapeLeft: {
           _gameViewport2.X = (int)( statH * sx );
           _gameViewport2.Y = 0;
           _gameViewport2.Width = (int)( _program._window.Size.W - _gameViewport2.X - menuH * sx );
           _gameViewport2.Height = _program._window.Size.H;
           }
           break;
        case Engine.Program.Orientation.LandscapeRight: {
           _gameViewport2.X = (int)( menuH * sx );
           _gameViewport2.Y = 0;
           _gameViewport2.Width = (int)( _program._window.Size.W - _gameViewport2.X - statH * sx );
           _gameViewport2.Height = _program._window.Size.H;
           }
           break;
      }
    }

    // The extra 1 unit covers the line under the menu. It is scaled by the level unless the menu
    // hides by fading.
    if ( DoBarsFade() && hideMenu ) {
      _menubarH = hMB + 1;
    }
    else {
      _menubarH = ( hMB + 1 ) * _menubarLevel;
    }

    // _sbViewport offsets the virtual screen so the status bar slides with its level. In portrait
    // with hSB1 23 and level 0.25, the offset is (int)(23 * 0.75) = 17. Landscape cases multiply
    // by 640/480 because the shift runs along the longer axis.
    var offX = 0;
    if ( hideStatsBarMobile && !hideMenu && IsMenuAtBottom() && DoBarsFade() ) {
      // With the menu at the bottom still shown and the status bar fading, the status bar area is
      // shortened by the menu height.
      _sbViewport = _program._graphics.ViewportFromSizeRatioed( 0, 0, 640, 480 - (int)( _menubarH - 1 ) );
    }
    else if ( ( hideStatsBarMobile && DoBarsFade() ) || ( _statbarLevel == 1.0f || _statbarLevel == 0.0f ) ) {
      _sbViewport = _program._graphics.ViewportFromSizeRatioed( 0, 0, 640, 480 );
    }
    else {
      switch ( _program.GetOrientationAlt() ) {
        case Engine.Program.Orientation.Portrait: {
           offX = (int)( hSB1 * ( 1.0f - _statbarLevel ) );
           _sbViewport = _program._graphics.ViewportFromSizeRatioed( 0, offX, 640, 480 );
           }
           break;
        case Engine.Program.Orientation.PortraitUpsideDown: {
           offX = (int)( hSB1 * ( 1.0f - _statbarLevel ) );
           _sbViewport = _program._graphics.ViewportFromSizeRatioed( 0, -offX, 640, 480 );
           }
           break;
        case Engine.Program.Orientation.LandscapeLeft: {
           offX = (int)( hSB2 * 640.0f / 480.0f * ( 1.0f - _statbarLevel ) );
           _sbViewport = _program._graphics.ViewportFromSizeRatioed( -offX, 0, 640, 480 );
           }
           break;
        case Engine.Program.Orientation.LandscapeRight:
          offX = (int)( hSB2 * 640.0f / 480.0f * ( 1.0f - _statbarLevel ) );
          _sbViewport = _program._graphics.ViewportFromSizeRatioed( offX, 0, 640, 480 );
          break;
      }
    }

    // Positions
    float posY;
    // posY is how much of the menu is visible, used to slide its texture.
    if ( DoBarsFade() ) {
      posY = hMB;
    }
    else {
      posY = hMB * _menubarLevel;
    }

    if ( posY >=0 ) {
      var posMB0 = new Dimension( 0, 0, 640, 480 );
      if ( IsMenuAtBottom() ) {
        // At the bottom the menu sits above the status bar and the extra height. At the top it
        // slides down from -hMB, e.g. hMB 43 at level 0.5 puts Y at -21.5.
        posMB0.Y = 480.0f - posY - statH - _statsbarHExtra-1;
        posMB0.H = hMB + 1;
      }
      else {
        posMB0.Y = -hMB + posY;
        posMB0.H = hMB;
      }
      _game._menuBarTex?.SetPosition( posMB0 );
      _game._menuBarHighTex?.SetPosition( posMB0 );
    }

    // Button heights and the battery icon are re-placed to match the new bar sizes.
    _inGameCC.SetButtonHeightsMobile();

    _statbarCC.UpdateBatteryPos();
  }

  public bool IsMenuAtBottom() {
    return ( _game.GetUserOptions().Misc.MenuPosMobile == (sbyte)GuiVarsPrefs.EMobMenuPosType.Bottom );
  }

  public bool DoBarsFade() {
    return ( _game.GetUserOptions().Misc.HideTypeMobile == (sbyte)GuiVarsPrefs.EMobHideBarsType.Fade );
  }

  /// <summary>
  /// Tests a position against the menu strip in orientation-corrected virtual coordinates. A
  /// faded-out menu never matches. With the menu at the bottom, _menubarH 44 and _statsbarH 23, any
  /// Y from 413 down to the screen bottom matches.
  /// </summary>
  public bool IsMousePosInMenuBar( in Vector2 pos ) {
    if ( !Engine.Platform.IsMobile() )
      return false;
    if ( DoBarsFade() && !_menubarOn )
      return false;

    var posCf = _program.ChangeMousePosRatioedForOrientation( pos );
    if ( IsMenuAtBottom() ) {
      if ( posCf.Y >= 480 - ( _menubarH + _statsbarH + _statsbarHExtra ) ) {
        return true;
      }
    }
    else {
      if ( posCf.Y < _menubarH ) {
        return true;
      }
    }

    return false;
  }

  /// <summary>
  /// Gives the same top edge that IsMousePosInMenuBar uses for a bottom menu; a top menu starts at
  /// 0.
  /// </summary>
  public float GetMenuBarFullYPos() {
    if ( !Engine.Platform.IsMobile() )
      return 0;

    if ( IsMenuAtBottom() ) {
      return ( 480.0f - ( _menubarH + _statsbarH + _statsbarHExtra ) );
    }
    return ( 0 );
  }

  /// <summary>
  /// Gives the menu height at full level, from the same table Update uses, regardless of the
  /// current show level.
  /// </summary>
  public float GetMenuBarFullHeight() {
    if ( !Engine.Platform.IsMobile() )
      return 0;

    if ( Engine.Platform.IsTablet() ) {
      if ( _program.IsOrientationPortraitOrPortraitUpsideDown() ) {
        if ( UseLargeMenuSize() ) {
          return ApplyPortraitMult( VP_MENUBAR_BIG_P_H_TABLET );
        }
        else {
          return ApplyPortraitMult( VP_MENUBAR_STD_P_H_TABLET );
        }
      }
      else {
        if ( UseLargeMenuSize() ) {
          return ApplyLandscapeMult( VP_MENUBAR_BIG_L_H_TABLET );
        }
        else {
          return ApplyLandscapeMult( VP_MENUBAR_STD_L_H_TABLET );
        }
      }
    }
    else {
      if ( _program.IsOrientationPortraitOrPortraitUpsideDown() ) {
        if ( UseLargeMenuSize() ) {
          return ApplyPortraitMult( VP_MENUBAR_BIG_P_H_HANDHELD );
        }
        else {
          return ApplyPortraitMult( VP_MENUBAR_STD_P_H_HANDHELD );
        }
      }
      else {
        if ( UseLargeMenuSize() ) {
          return ApplyLandscapeMult( VP_MENUBAR_BIG_L_H_HANDHELD );
        }
        else {
          return ApplyLandscapeMult( VP_MENUBAR_STD_L_H_HANDHELD );
        }
      }
    }
  }

  /// <summary>
  /// Advances the bar animations once per frame; _fpsInverse makes the rates per second. Outside
  /// the in-game screen the deadline is pushed 3 s ahead each tick, which keeps the bars shown.
  /// </summary>
  public void Tick() {
    if ( !Engine.Platform.IsMobile() )
      return;

    if ( _mwin.GetCurrentScreen() != SolScreens.InGameScreenId ) {
      _hideTime = _game._program._currentTime + 3.0f;
    }

    sbyte upDateNeeded = 0;
    bool hideStatsBarMobile = _game.GetUserOptions().Misc.HideStatsbarMobile;
    bool hideMenu = _game.IsMenuHidden();

    if ( hideMenu ) {
      if ( _menubarOn ) {
        if ( _game._program._currentTime >= _hideTime ) {
          // Hiding runs at 3 levels per second, so a full bar fades or slides away in about a
          // third of a second.
          _menubarLevel -= 3.0f * _program._fpsInverse;

          if ( _menubarLevel <= 0 ) {
            _menubarLevel = 0;
            _menubarOn = false;
            // Run one time
            if ( !_showedMsg ) {
              _showMsg = 1;
              _showedMsg = true;
              _showMsgBlend = 0;
              _showMsgToken = Engine.Languages.GetTokenNumForToken( "Game_ShowMenuMobile" );
            }
          }

          upDateNeeded = -1;
        }
      }
    }
    // This condition is the exact opposite of the hiding condition, so a level never both falls
    // and rises in one tick. Showing runs at 6 per second, twice the hiding rate.
    if ( !hideMenu || _game._program._currentTime < _hideTime ) {
      if ( _menubarLevel < 1.0f ) {
        _menubarOn = true;

        _menubarLevel += 6.0f * _program._fpsInverse;
        if ( _menubarLevel >= 1.0f ) {
          _menubarLevel = 1.0f;
        }

        upDateNeeded = 1;
      }
    }

    // Do statsbarLevel
    if ( hideStatsBarMobile ) {
      if ( _statbarOn ) {
        if ( _game._program._currentTime >= _hideTime ) {
          _statbarLevel -= 3.0f * _program._fpsInverse;
          if ( _statbarLevel <= 0 ) {
            _statbarLevel = 0;
            _statbarOn = false;
          }

          upDateNeeded = -1;          
        }
      }
    }
    if ( !hideStatsBarMobile || _game._program._currentTime < _hideTime ) {
      if ( _statbarLevel < 1.0f ) {
        _statbarOn = true;
        _statbarLevel += 6.0f * _program._fpsInverse;
        if ( _statbarLevel >= 1.0f ) {
          _statbarLevel = 1.0f;
        }

        upDateNeeded = 1;
      }
    }

    // Any level change triggers Update. In fade mode the status bar window takes the level as its
    // transparency, and its buttons are further scaled by the ScoreTimeBlend option.
    if ( upDateNeeded != 0 ) {
      if ( hideStatsBarMobile ) {
        if ( DoBarsFade() ) {
          if ( _statbarCC._coll != null ) {
            var win = _statbarCC._coll.GetFirstWindow( _mwin.GetScreenLayout() );
            if ( win != null ) {
              win.SetTransparency( _statbarLevel );
              for ( Engine.GUI.Button but = win.GetFirstGroup().GetFirstButton(); but != null; but = but.GetNextButton() ) {
                but.SetTransparency( _statbarLevel * _game.GetUserOptions().Misc.ScoreTimeBlend );
              }
            }
          }
        }
      }
      Update();
    }

    // Hint state machine: in state 1 the text fades in at 2 per second (half a second), state 2
    // holds it for 2 s and then fades it out, and state 0 means nothing is shown.
    if ( _showMsg > 0 ) {
      if ( _showMsg == 1 ) {
        _showMsgBlend += 2.0f * _program._fpsInverse;
        if ( _showMsgBlend >= 1.0f ) {
          _showMsgBlend = 1;
          _showMsgTime = _game._program._currentTime + 2.0;
          _showMsg = 2;
        }
      }
      else if ( _showMsg == 2 ) {
        if ( _game._program._currentTime >= _showMsgTime ) {
          _showMsgBlend -= 2.0f * _program._fpsInverse;
          if ( _showMsgBlend <= 0 ) {
            _showMsgBlend = 0;
            _showMsg = 0;
          }
        }
      }
    }
  }

  /// <summary>
  /// Draws the bars with a full-screen viewport first, then sets the game viewport so later game
  /// drawing stays inside it. Bar colours are tinted by the display's overall brightness value.
  /// </summary>
  public void RenderBarsAndSetupRenderViewport() {
    if ( !Engine.Platform.IsMobile() )
      return;

    if ( _inGameCC._collection == null ) { 
      return;
    }

    _program._graphics.SetViewportFullScreen();

    // Get overall blackness of window
    var rgbV = _game.GetScreens().GetDisplayCC().GetOverallBrightnessVarMobile();

    if ( _menubarOn ) {
      if ( _game._menuBarTex != null ) {
        // Calc alpha
        if ( _game.IsMenuHidden() && DoBarsFade() ) {
          // The menu takes the level as alpha only when it hides by fading; a sliding menu is
          // drawn opaque and moved by Update instead.
          if ( _menubarLevel < 1.0f ) {
            // Draw texture
            _program._graphics.BeginRendering( false, false );
            var rgba = new Engine.ColourRGBA( rgbV, rgbV, rgbV, _menubarLevel );
            _game._menuBarTex.DrawWithColour( rgba );
            _program._graphics.EndRendering();

            // Draw hightlight
            _inGameCC.RenderHighlightMobile( _menubarLevel );
          }
          else {
            // Draw texture
            _program._graphics.BeginRendering( false, false );
            var rgba = new Engine.ColourRGBA( rgbV, rgbV, rgbV, 1.0f );
            _game._menuBarTex.DrawWithColour( rgba );
            _program._graphics.EndRendering();

            // Draw hightlight
            _inGameCC.RenderHighlightMobile( 1.0f );
          }
        }
        else {
          // Draw texture
          _program._graphics.BeginRendering( false, false );
          var rgba = new Engine.ColourRGBA( rgbV, rgbV, rgbV, 1.0f );
          _game._menuBarTex.DrawWithColour( rgba );
          _program._graphics.EndRendering();

          // Draw hightlight
          _inGameCC.RenderHighlightMobile( 1.0f );
        }
      }
    }

    if ( _statbarOn ) {
      if ( _statbarCC._coll != null && _statbarCC._win != null ) {
        // A status bar collection owned by another window is logged and dropped. The method then
        // returns, so this frame neither sets the game viewport nor draws the hint.
        if ( _statbarCC._coll._mwin != _mwin ) {
          Engine.Log.ErrorInternalError( null );
          _statbarCC._win = null;
          _statbarCC._coll = null;
          return;
        }
        var rgba = _statbarCC._win.GetColour();
        // The window colour is reset only when it differs from the brightness tint.
        if ( rgba.R != rgbV || rgba.G != rgbV || rgba.B != rgbV ) {
          _statbarCC._win.SetColour( rgbV, rgbV, rgbV, 1.0f );
        }

        // A fully shown status bar that never hides is drawn full screen. Otherwise it is drawn
        // through _sbViewport so it appears slid by its level, and the full-screen viewport is
        // restored afterwards.
        if ( _statbarLevel == 1.0f &&
             !_game.GetUserOptions().Misc.HideStatsbarMobile ) {
          _program._graphics.BeginRendering( false, false );
          _statbarCC._coll.Render();
          _statbarCC.Render();
          _program._graphics.EndRendering();
        }
        else {
          if ( _statbarLevel > 0.0f ) {
            _program._graphics.SetViewportToViewportStruct( _sbViewport );
            _program._graphics.BeginRendering( false, false );
            _statbarCC._coll.Render();
            _statbarCC.Render();
            _program._graphics.EndRendering();
            _program._graphics.SetViewportFullScreen();
          }
        }
      }
    }

    // Game viewport
    if ( _mwin.GetCurrentScreen() == SolScreens.InGameScreenId ) {
      SetGameViewport();
    }

    // Extra message
    if ( _showMsg > 0 ) {
      // The hint is drawn twice: a black copy shifted by offX/offY as a shadow, then the tinted
      // copy at x 320. Both use _showMsgBlend as alpha. The base y is 440 in fade mode and 460
      // otherwise, moved 30 up when the menu is at the bottom.
      _game.GetFont().PrepareForDrawingWithOrientation( (sbyte)Font.ScaleDir.ScaleX );

      float offY = 0, offX;
      if ( Engine.Platform.IsTablet() ) {
        if ( _program.IsOrientationPortraitOrPortraitUpsideDown() ) {
          _game.GetFont().SetScale( 1.2f, 1.0f );
          offX = 2;
          offY = 1.5f;
        }
        else {
          _game.GetFont().SetScale( 0.9f, 1.4f );
          offX = 1.6f;
          offY = 1.6f;
        }
      }
      else {
        if ( _program.IsOrientationPortraitOrPortraitUpsideDown() ) {
          _game.GetFont().SetScale( 1.7f, 1.5f );
          offX = 2;
          offY = 1.5f;
        }
        else {
          _game.GetFont().SetScale( 1.3f, 2.0f );
          offX = 2;
          offY = 2;
        }
      }

      _game.GetFont().SetColour( 0, 0, 0, _showMsgBlend );
      var y = 0.0f;
      if ( DoBarsFade() ) {
        y = 440;
      }
      else {
        y = 460;
      }
      if ( IsMenuAtBottom() ) {
        y -= 30;
      }
      _game.GetFont().DrawStringAlign( 320 + offX, y + offY, Engine.Languages.LS( _showMsgToken ), false );
      _game.GetFont().SetColour( rgbV, rgbV, rgbV, _showMsgBlend );
      _game.GetFont().DrawStringAlign( 320, y, Engine.Languages.LS( _showMsgToken ), false );

      _game.GetFont().RestoreAfterDrawing();
    }
  }

  /// <summary>
  /// When both bars hide by fading they overlay the game, so the game gets the whole screen;
  /// otherwise it gets the area left by the bars.
  /// </summary>
  public void SetGameViewport() {
    if ( !Engine.Platform.IsMobile() )
      return;

    if ( _game.IsMenuHidden() && _game.GetUserOptions().Misc.HideStatsbarMobile && DoBarsFade() ) {
      _program._graphics.SetViewportFullScreen();
    }
    else {
      _program._graphics.SetViewportToViewportStruct( _gameViewport2 );
    }
  }

  public void SetGameOverViewport() {
    if ( !Engine.Platform.IsMobile() )
      return;

    _program._graphics.SetViewportFullScreen();
  }

  /// <summary>
  /// Update also ends by setting button heights, but it returns early when no user is loaded; the
  /// call here still runs then.
  /// </summary>
  public void MenuBarSizeChanged() {
    if ( !Engine.Platform.IsMobile() )
      return;

    Update();
    _inGameCC.SetButtonHeightsMobile();
  }

  Program _program;
  SolGame _game;
  Engine.GUI.MWin _mwin;
  Solitaire.GUI.InGameCC _inGameCC;
  Solitaire.GUI.StatbarCC _statbarCC;

  /// <summary>
  /// Cleared by Tick once a bar's level reaches 0 while hiding; set again as soon as it starts to
  /// show.
  /// </summary>
  bool _menubarOn;
  bool _statbarOn;

  /// <summary>
  /// Show levels clamped to 0..1, where 1 is fully visible.
  /// </summary>
  float _menubarLevel;
  float _statbarLevel;

  /// <summary>
  /// Menu height in virtual units including the 1-unit line, as last computed by Update and used
  /// for hit-testing.
  /// </summary>
  float _menubarH;

  float _statsbarH;
  /// <summary>
  /// Full status bar height kept when both bars fade, otherwise 0.
  /// </summary>
  float _statsbarHExtra;

  Viewport _sbViewport;

  /// <summary>
  /// Program-clock time after which Tick starts hiding bars whose hide option is set.
  /// </summary>
  double _hideTime;
  /// <summary>
  /// Hint state: 0 none, 1 fading in, 2 holding or fading out.
  /// </summary>
  sbyte _showMsg;
  bool _showedMsg;
  float _showMsgBlend;
  double _showMsgTime;
  int _showMsgToken;

  Viewport _gameViewport2;

  /// <summary>
  /// The public viewport ignores device rotation; the game itself is drawn through _gameViewport2.
  /// </summary>
  public Viewport GameViewportMobile;

  /// <summary>
  /// Bar heights in virtual 480-high units, before the portrait multiplier is applied.
  /// </summary>
  const float VP_MENUBAR_STD_P_H_TABLET = 22.0f;
  const float VP_MENUBAR_STD_L_H_TABLET = 28.0f;
  const float VP_MENUBAR_BIG_P_H_TABLET = 22.0f;
  const float VP_MENUBAR_BIG_L_H_TABLET = 28.0f;
  const float VP_STATBAR_P_H_TABLET = 11.0f;
  const float VP_STATBAR_L_H_TABLET = 17.0f;

  const float VP_MENUBAR_STD_P_H_HANDHELD = 43.0f;
  const float VP_MENUBAR_BIG_P_H_HANDHELD = 56.0f;
  const float VP_MENUBAR_STD_L_H_HANDHELD = 45.0f;
  const float VP_MENUBAR_BIG_L_H_HANDHELD = 60.0f;
  const float VP_STATBAR_P_H_HANDHELD = 23.0f;
  const float VP_STATBAR_L_H_HANDHELD = 29.0f;
}
}

/*
 * Builds a list of recorded games (.rec files) from one or two recordings directories, sorted by
 * game name. Each file name is reduced to its alphanumeric characters, and the part before any
 * underscore is looked up in the game list to get a game code. Entries are dropped by platform,
 * sharing, directory type, "game not installed" and duplicate rules. Each kept entry gets its file
 * size in KB. Callers rebuild the list with UpdateList and read it with GetNumVideos and
 * GetVideoInfo until Exit clears it.
 */
using Microsoft.Xna.Framework;
using SpriteFontPlus;
using System;
using System.Collections.Generic;
using Engine;

namespace Solitaire.Core {
////////////////////////////////////////////////////////////////////////////////////////////////////
////////////////////////////////////////////////////////////////////////////////////////////////////

public class Videos {
  public Videos( SolGame game ) {
    _game = game;
    Engine.Log.Assert( _game != null, "No game." );
    _videosList = new List<AnimPlayer.VideoFileInfo>();
  }

  /// <summary>
  /// For sample games on mobile, the mobile directory is scanned first. The shared directory then
  /// adds only games not already listed, so mobile recordings take precedence. Returns false when
  /// nothing was found, leaving the list empty.
  /// </summary>
  public bool UpdateList( AnimPlayer.DirType dirType, bool justGamesNotPresent=false ) {
    Exit();

    if ( dirType == AnimPlayer.DirType.SampleGames ) {
      if ( Engine.Platform.IsMobile() ) {
        DoUpdateList( AnimPlayer.DirType.SampleGamesMobile, justGamesNotPresent, false );
        DoUpdateList( AnimPlayer.DirType.SampleGames, justGamesNotPresent, true );
      }
      else {
        DoUpdateList( AnimPlayer.DirType.SampleGames, justGamesNotPresent, false );
      }
    }
    else {
      DoUpdateList( dirType, justGamesNotPresent, false );
    }

    if ( _videosList.Count < 1 )
      return false;

    _videosList.Sort( this.VideosSortIndexedListCB );
    return true;
  }

  /// <summary>
  /// Appends matching files from one directory. justGameNotAlreadyInList rejects any game code
  /// already present in the list.
  /// </summary>
  private void DoUpdateList( AnimPlayer.DirType dirType, bool justGamesNotPresent, bool justGameNotAlreadyInList ) {
    var path = _game.GetAnimPlayer().GetRecordingsDirectory( dirType, 0 );
    var dir = new Engine.DirList();

    if ( dir.OpenDir( path, this.DirListNameMatchCB, true ) ) {
      if ( dir.PrepareToGetFilenamesInDir() ) {
        var filename = dir.GetNextFilenameInDir();
        while ( filename != null && filename.HasContent() ) {
          var gameCode = "";
          var justFilename = Engine.File.GetFilenameWithoutExtension( filename );  
          // The underscore position is taken on the raw name; the matching cut point in the
          // alphanumeric-only copy is found below.
          var state2state = justFilename.IndexOf( "_" );
          if ( state2state >= 0 ) {
            Engine.Log.Error( "Local file found [" + justFilename + "]" );
          }
          var gameCodeCase = "";
          var cutIndex = -1;
          // For "Klondike_Easy", the underscore is at 8, so cutIndex becomes 8 (the length of
          // "Klondike" so far) and gameCodeCase becomes "KlondikeEasy".
          for ( int i = 0; i < justFilename.Length; i++ ) {
            if ( i == state2state ) {
              cutIndex = gameCodeCase.Length;
            }
            if ( Engine.StringUtilities.IsCharAlphaNumeric( justFilename[i], false, false, false, false ) ) {
              gameCodeCase += justFilename[i];
            }
          }

          // Maps a few long names to the codes the game list uses. The comparison covers the whole
          // string, so a name with a suffix is not mapped.
          if ( gameCodeCase.IsCaseInsensitive( "SpidersCrossingTripleDeck" ) == true ) {
            gameCodeCase = "SpidersCrossingTD";
          }
          else if ( gameCodeCase.IsCaseInsensitive( "KlondikeEasier" ) == true ) {
            gameCodeCase = "Klondike2";
          }
          else if ( gameCodeCase.IsCaseInsensitive( "LasVegasEasier" ) == true ) {
            gameCodeCase = "LasVegas2";
          }

          // Add extension again  
          justFilename += ".rec";
          var valid = true;

          // Spiral not allowed on Phone
          if ( Engine.Platform.IsPhone() && gameCodeCase.Is( "Spiral" ) ) {
            valid = false;
          }

          // Algerian Patience not allowed without sharing
          if ( !_game.HasSharing() && gameCodeCase.Is( "AlgerianPatience" ) ) {
            valid = false;
          }

          if ( valid ) {
            // Only tutorial and sample-game directories yield entries; any other directory type
            // marks every file invalid.
            if ( dirType == AnimPlayer.DirType.Tutorials ||
                 dirType == AnimPlayer.DirType.SampleGames || 
                 dirType == AnimPlayer.DirType.SampleGamesMobile ) {
              string gameCodeAndState = null;
              // The lookup uses only the part before the underscore, and the full string is put
              // back afterwards. An unknown game rejects the file; a found game whose code is null
              // leaves gameCode empty.
              if ( state2state >= 0 ) {
                gameCodeAndState = gameCodeCase;
                // Get gameCode only
                gameCodeCase = gameCodeCase.Substring( 0, cutIndex );
              }
              var gameNum = _game.GetGen().GamesGetFullListGameNumFromFilenameCaseInsensitive( gameCodeCase );
              if ( gameNum >= 0 ) {
                var gameCodeNullable = _game.GetGen().GetFullListGameCodeFromNum( gameNum );
                if ( gameCodeNullable != null ) {
                  gameCode = gameCodeNullable.ToString();
                }
              }
              else {
                valid = false;
              }

              if ( state2state >= 0 ) {
                gameCodeCase = gameCodeAndState;
              }
            }
            else {
              valid = false;
            }
          }

          if ( valid ) {
            var validPostAdd = true;
            // If only required games in list
            if ( justGamesNotPresent ) {
              // Presume not valid
              validPostAdd = false;
              // Only valid if a Sol game with this code is NOT present on system
              if ( _game.GetGen().GamesGetGameNumFromNameCode( gameCode, false ) < 0 ) {
                validPostAdd = true;
              }
            }

            // Not allowed on Phone
            if ( Engine.Platform.IsPhone() && gameCode.Is( "SPIR" ) &&
                 validPostAdd ) {
              validPostAdd = false;
            }

            // Do as last test as slow
            if ( validPostAdd && justGameNotAlreadyInList && GetNumVideos() > 0 ) {
              // Compares against every entry already listed, so each file costs one pass over the
              // list. A null entry also rejects the file.
              for ( int lp = 0; lp < GetNumVideos(); lp++ ) {
                var videoInfo = GetVideoInfo( lp );
                if ( videoInfo == null || 
                     videoInfo.GameCode.Is( gameCode ) ) {
                  validPostAdd = false;
                }
              }
            }

            if ( validPostAdd ) {
              var vfi = new AnimPlayer.VideoFileInfo {
                DirType = dirType,
                Filename = Engine.File.GetFilenameWithoutExtension( justFilename ),
                GameCode = gameCode,
                GameName = _game.GetGen().GetFullListGameNameFromGameCode( gameCode ) };

              // The size is in whole kilobytes by integer division (2500 bytes gives 2); it stays
              // unset when the size cannot be read.
              var size = Engine.File.GetFileSize( dir.GetFilenameWithPath( justFilename ), false );
              if ( size != null ) {
                vfi.PossibleFileSize = size.Value / 1024;
              }

              _videosList.Add( vfi );
            }
          }

          // Move to next filename in dir
          filename = dir.GetNextFilenameInDir();
        }

        dir.CleanupAfterGettingFilenamesInDir();
      }

      dir.CloseDir();
    }
  }

  /// <summary>
  /// Directory filter: keeps names ending in ".rec", compared case-sensitively.
  /// </summary>
  private bool DirListNameMatchCB( int fileNum, string fileName, string path ) {
    if ( fileName.EndsWith( ".rec" ) ) {
      return true;
    }

    return false;
  }

  /// <summary>
  /// Orders entries by display name using the default culture-sensitive string comparison.
  /// </summary>
  private int VideosSortIndexedListCB( AnimPlayer.VideoFileInfo vf1, AnimPlayer.VideoFileInfo vf2 ) {
    return vf1.GameName.CompareTo( vf2.GameName );
  }

  public int GetNumVideos() {
    return ( _videosList.Count );
  }

  /// <summary>
  /// An out-of-range index is logged and returns null instead of throwing.
  /// </summary>
  public AnimPlayer.VideoFileInfo GetVideoInfo( int num ) {
    if ( num < 0 || num >= _videosList.Count ) {
      Engine.Log.Error( "Invalid num: " + num.ToString() + " (" + GetNumVideos().ToString() + ")" );
      return null;
    }

    return _videosList[num];
  }

  public void Exit() {
    _videosList.Clear();
  }

  SolGame _game;

  private List<AnimPlayer.VideoFileInfo> _videosList;
} // End of class
}

using System;

using Microsoft.Xna.Framework;

////////////////////////////////////////////////////////////////////////////////////////////////////
////////////////////////////////////////////////////////////////////////////////////////////////////

namespace Solitaire.Core {
public static class Version {
  // Saved game context (resume)
  public const float SAVED_GAME_VERSION = 7.2f;

  // Saved card layout list
  public const float SAVED_CARD_DETAILS_COMPACT_VERSION = 7;

  // CardGraphicResolution.dat
  public const float RESOLUTION_FILE_VERSION = 7;

  // User#.dat
  public const float USER_FILE_VERSION = 7;

  // Options.dat
  public const float OPTIONS_FILE_VERSION = 7;
  /// <summary>
  /// Most versions are floats, so a comparison against one relies on exact float equality.
  /// </summary>
  public const float FAVS_FILE_VERSION = 7.0f;
  public const float GAME_OPTIONS_VERSION = 7.0f;

  // Stats versions
  public const float STATS_FILE_VERSION_V6 = 4.3f;
  public const float STATS_FILE_VERSION_V7 = 7.5f;
  public const float STATS_FILE_VERSION_CLOUD = 7.5f;

  // Replay and history
  public const float VIDEO_FILE_VERSION_V7 = 7;          // Disk file RecordSlots
  public const float VIDEO_FILE_VERSION_V6 = 5.0f;
  /// <summary>
  /// Evaluates to 7.1.
  /// </summary>
  public const float SCORE_LOCAL_FILE_VERSION_V7 = 7 + 1f/10;

  // Common scores
  public const int SCORES_COMMON_FILE_VERSION = 710;

  /// <summary>
  /// Server-side and game-side protocol numbers are versioned separately.
  /// </summary>
  public const int SCORES_COMMON_GET_SCORES_SERVER_VERSION = 120;
  public const int SCORES_COMMON_GET_SCORES_GAME_VERSION = 710;

  public const int SCORES_COMMON_SUMBIT_SCORES_SERVER_VERSION = 100;
  public const int SCORES_COMMON_SUMBIT_SCORES_GAME_VERSION = 710;

  // Get scores game only version
  public const ushort GET_SCORES_GAME_VERSION = 710;

  // Task bag version numbers
  public const int CHAL_STATS_VERSION = 7000;

  // Actual game versions (minor and major included)
  public const float GAME_VERSION = 7 + 84f/100;

  // Solitaire name for OS usage only
  public const string GAME_NAME_ANDROID = "Solitaire";

  // Name used for PlayerPrefs saves etc
  public const string PREFS_NAME = "Solitaire";

  // Game name short, for saving games etc.
  public const string GAME_COMPACT_NAME = "Klondike";

  // Non-shortened name for title etc
  public static string GetGameDisplayName() {
    // Returns PREFS_NAME, not GAME_COMPACT_NAME.
    return PREFS_NAME;
  }

  // Game version as int
  public static readonly int GAME_VERSION_1000 = 7840;
}
}

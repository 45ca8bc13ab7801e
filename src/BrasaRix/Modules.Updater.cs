/*
 * Static helpers that stand in for a version update check. CanCheckForNewVersion always returns
 * false, SetButtonTextToVersion writes the localised word for version plus the version number onto
 * a button, and the highlight and popup methods only log that they are not supported. None of
 * these methods reads the NewVersionDetails argument.
 */
using System;
using Engine;
using Engine.GUI;

namespace BrasaRix
{
  public static class Updater
  {
    /// <summary>
    /// Other is fixed at 99, while the named programs take the values 0 to 19 in the order listed.
    /// </summary>
    public enum ProgramName { Unset, Asteroids, Balls, Bugs, Cribbage, Cubes, Cheveree, Hearts,
      Micropul, Reversi, Rummy, Solitaire, Sudoku, TTPro, Vroom, ComicReader, EbookReader, BallsSaga,
      NetworkTest, Minesweeper, Other = 99 }
    /// <summary>
    /// TrialVersion is an alias of FreeVersion (0), so the two compare equal, and Unset is -1.
    /// </summary>
    public enum ProgramType { Unset = -1, FreeVersion, FullVersion, ExtraVersion1, ExtraVersion2, ExtraVersion3, ExtraVersion4, ExtraVersion5, ExtraVersion6, ExtraVersion7, ExtraVersion8, ExtraVersion9, ExtraVersion10, FreemiumVersion, TrialVersion = FreeVersion, }
    public class NewVersionDetails
    {
      public bool NewVersionExists;
      public string NewVersionInfo;
      public string DownloadFileLink;
      public string DownloadInfo;
      public string DownloadOnlineLink;
    }

    public delegate void DownloadProgressCB(int processPercentage, long bytesReceived, long? totalBytesToReceive);
    public delegate void DownloadCompletedCB(bool completedOk, string description);

    /// <summary>
    /// Because this is always false, callers never start a check.
    /// </summary>
    public static bool CanCheckForNewVersion() { return false; }

    public static void SetButtonTextToVersion(Button button, float version, NewVersionDetails details)
    {
      if (button == null) { Log.ErrorBadParameters(null); return; }

      // If the language lookup gives null, the ?. keeps text null, and the concatenation below
      // treats it as empty, so the button text then starts with a space.
      string language = Languages.LSE("Startup_Version", "Version", false)?.Text;
      language += " " + Misc.GetVersionAsString(version);
      button.SetText(language);
    }

    public static void HighlightNewVersionButtonText(Program program, Button button, NewVersionDetails details)
    {
      Log.ErrorNotSupported(null);
    }

    public static void ShowNewVersionPopup(Program program, MWin mwin, NewVersionDetails details)
    {
      Log.ErrorNotSupported(null);
    }
  }
}

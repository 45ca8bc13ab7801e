using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Engine {
   /// <summary>
   /// Logging to the console and to any registered callback.
   /// </summary>
   public static class Log {
      /// <summary>
      /// These are the log message levels. It should mean the same as with Log4J on Java.
      /// </summary>
      public enum Level {
         /// <summary>Trivial messages.</summary>
         Trace,

         /// <summary>Something to allow debugging the program.</summary>
         Debug,

         /// <summary>A note to you if you are debugging.</summary>
         Note,

         /// <summary>Informational messages that are useful for normal use.</summary>
         Info,

         /// <summary>Something potentially bad happened.</summary>
         Warning,

         /// <summary>Error occurred, but the program continues.</summary>
         Error,

         /// <summary><para>Unrecoverable error occurred, it's possible the program continues.</para><para><b>NOTE: You should call ExitPopup to end the program after logging this.</b></para></summary>
         Fatal,
      }

      public class TimeExecution
      {
         private static readonly string _messagePadding = "                                                                      ";

         private static readonly int _messageLength = 70;

         /// <summary>
         /// If time taken is less than this then skip step, in seconds. Null or 0.0 to always show.
         /// </summary>
         public static double? DefaultMinTimeInSeconds = null;

         private bool _consoleOnly;

         private string _callerExtra;

         private double? _minTimeInSeconds;

         private DateTime _startTime = DateTime.MinValue;

         private DateTime _lastTime = DateTime.MinValue;

         /// <summary>Use DateTime to time things.</summary>
         [DebuggerStepThrough]
         public TimeExecution(string? callerExtra = null, double? minTimeInSeconds = null, bool consoleOnly = false, byte sep = 0,
            [CallerMemberName] string caller = "", [CallerFilePath] string fileName = "", [CallerLineNumber] int lineNumber = 0) {
            _consoleOnly = consoleOnly;
            _callerExtra = callerExtra;
            _startTime = DateTime.Now;
            _lastTime = DateTime.Now;
            _minTimeInSeconds = minTimeInSeconds;
         }

         [DebuggerStepThrough]
         public void Step(string? message = null, double? minTimeInSeconds = null, byte sep = 0, [CallerMemberName] string caller = "", [CallerFilePath] string fileName = "", [CallerLineNumber] int lineNumber = 0) {
            TimeSpan timeSpanTotal = DateTime.Now - _startTime;
            TimeSpan timeSpanLast = DateTime.Now - _lastTime;
            double? minTimeInSecondsTemp = GetMinTime(minTimeInSeconds);
            if (minTimeInSecondsTemp == null || timeSpanLast >= TimeSpan.FromSeconds(minTimeInSecondsTemp.Value)) {
               if (_consoleOnly) {
                  Console.WriteLine(FormatMessage(Caller(caller, fileName, lineNumber) + ": " + GetMessage(message), timeSpanTotal, timeSpanLast, true));
               }
               else {
                  Log.TraceShort(FormatMessage(Caller(caller, fileName, lineNumber) + ": " + GetMessage(message), timeSpanTotal, timeSpanLast, true));
               }
            }
            _lastTime = DateTime.Now;
         }

         [DebuggerStepThrough]
         private double? GetMinTime(double? minTimeInSeconds) {
            if (minTimeInSeconds != null) {
               return minTimeInSeconds.Value;
            }
            if (_minTimeInSeconds != null) {
               return _minTimeInSeconds.Value;
            }
            return DefaultMinTimeInSeconds;
         }

         [DebuggerStepThrough]
         public void End(string? message = null, double? minTimeInSeconds = null, byte sep = 0, [CallerMemberName] string caller = "", [CallerFilePath] string fileName = "", [CallerLineNumber] int lineNumber = 0) {
            TimeSpan timeSpanTotal = DateTime.Now - _startTime;
            TimeSpan timeSpanLast = DateTime.Now - _lastTime;
            double? minTimeInSecondsTemp = GetMinTime(minTimeInSeconds);
            if (minTimeInSecondsTemp == null || timeSpanLast >= TimeSpan.FromSeconds(minTimeInSecondsTemp.Value)) {
               string messageTemp = GetMessage(message) + " [End]";
               if (_consoleOnly) {
                  Console.WriteLine(FormatMessage(Caller(caller, fileName, lineNumber) + ": " + messageTemp, timeSpanTotal, timeSpanLast, false));
               }
               else {
                  Log.TraceShort(FormatMessage(Caller(caller, fileName, lineNumber) + ": " + messageTemp, timeSpanTotal, timeSpanLast, false));
               }
            }
            _lastTime = DateTime.Now;
         }

         [DebuggerStepThrough]
         private string GetMessage(string? message) {
            if (message.HasContent()) {
               return "\"" + message + "\": ";
            }
            return "";
         }

         [DebuggerStepThrough]
         private string Caller(string? caller, string fileName, int lineNumber) {
            if (_callerExtra.HasContent()) {
               if (caller.HasContent()) {
                  caller += " " + _callerExtra;
               }
               else {
                  caller = _callerExtra;
               }
            }
            if (String.IsNullOrEmpty(caller)) return "";
            string fileNameNew = Path.GetFileNameWithoutExtension(fileName);
            int index = fileNameNew.LastIndexOf('\\');
            if (index >= 0) {
               fileNameNew = fileNameNew.Substring(index + 1, fileNameNew.Length - index - 1);
            }
            string temp = fileNameNew + ">" + caller;
            if (temp.Length < 50) {
               return temp + "                                                            ".Substring(0, 50 - temp.Length);
            }
            else if (temp.Length > 50) {
               return temp.Substring(temp.Length - 50);
            }
            return temp;
         }

         [DebuggerStepThrough]
         private string FormatMessage(string message, TimeSpan timeTaken, TimeSpan lastTimeTaken, bool isStep) {
            return ("~~~ " + message +
               _messagePadding).Substring(0, _messageLength - 1) + ' ' +
               lastTimeTaken.TotalMilliseconds.ToString("F0") + "ms (" +
               timeTaken.TotalMilliseconds.ToString("F0") + "ms)" + (isStep ? "" : ".");
         }
      }

      public class ModuleName {
         private string _moduleName;

         public ModuleName(string moduleName) => _moduleName = moduleName;

         public override string ToString() => _moduleName;
      }

      /// <summary>A delegate signature for receiving a log, including its level.</summary>
      public delegate void LogMessageAndLevelEventHandler(LogEntry log);

      /// <summary>
      /// This is a static event that receives every log entry, including its level.
      /// </summary>
      public static event LogMessageAndLevelEventHandler? LogMessageCallback;

      /// <summary>Just get a the current log file, but passing nothing in.</summary>
      public static string? GetFilename() {
         return null;
      }

      /// <param name="path">The path to the log file</param>
      /// <param name="fileName">The name of the log file.</param>
      /// <param name="deleteIfExists">If the file exists, delete it first, otherwise the log will be appended to it.</param>
      public static bool SetFilename(string path, string? fileName = null, bool deleteIfExists = false) {
         return false;
      }

      /// <summary>Try to delete the log file.</summary>
      public static bool DeleteLogFileIfExists() {
         string? path = Log.GetFilename();
         if (path.IsEmpty()) {
            return false;
         }

         if (!File.Exists(path, false)) {
            return true;
         }

         return File.Delete(path, true);
      }

      public enum NoteType {
         None,
         Bad,
         Normal,
         Standout,
         Alt
      }

      public const int NumLevels = 7;
      public const int NumNoteTypes = 5;

      public static string LogsPrefixForConsole = "";
      public static bool LogsUseUTC = false;

      public class LogEntry {
         public Level Level;
         public NoteType NoteType;
         public string? Caller;
         public Log.ModuleName? ModuleName;
         public string? Message;
         public System.DateTime Time;
      }

      public static void LogMessagesToConsole() {
         // Do nothing. The callback takes care of it.
      }

      /// <summary>
      /// Helper for Log.Message - to keep the console log.
      /// </summary>
      /// <param name="level"></param>
      /// <param name="noteType"></param>
      /// <param name="message"></param>
      /// <param name="exception"></param>
      private static void LogMessage(Level level, NoteType noteType, ModuleName? moduleName, string message, Exception? exception, string? caller) {
         if (!AnErrorOccurred) {
            if (level == Level.Error || level == Level.Fatal) {
               AnErrorOccurred = true;
            }
         }
#if !TRIAL_VERSION
         try {
#endif // !TRIAL_VERSION
            Log.AddErrorToConsoleLog(caller, level, noteType, message, exception);
            if (Log.LogMessageCallback != null) {
               if (exception != null) {
                  message = Log.GetExceptionAsString(exception);
               }
               LogEntry log = new LogEntry {
                  ModuleName = moduleName,
                  Message = message,
                  Level = level,
                  NoteType = noteType,
                  Time = System.DateTime.Now,
                  Caller = caller
               };
               LogMessageCallback?.Invoke(log);
            }
#if !TRIAL_VERSION
         }
         catch {
         }
#endif //!TRIAL_VERSION
      }

      /// <summary>Add an entry to the console log.</summary>
      private static void AddErrorToConsoleLog(string? caller, Level level, NoteType noteType, string message, Exception? exception) {
         string dateTimeText;
         if (LogsUseUTC) {
            dateTimeText = DateTime.UtcNow.To24HourTimeStringWithSeconds() + " > ";
         }
         else {
            dateTimeText = DateTime.Now.To24HourTimeStringWithSeconds() + " > ";
         }
         string prefix = LogsPrefixForConsole + dateTimeText;
         switch (level) {
            case Level.Trace:
               Console.WriteLine(prefix + "[Trace] " + caller + " > " + message);
               break;
            case Level.Debug:
               Console.WriteLine(prefix + "[Debug] " + caller + " > " + message);
               break;
            case Level.Note:
               Console.WriteLine(String.Format("{0}[Note] ({1}) {2} > {3}", prefix, noteType, caller, message));
               break;
            case Level.Info:
               Console.WriteLine(prefix + "[Info]  " + caller + " > " + message);
               break;
            case Level.Warning:
               Console.WriteLine(prefix + "[Warn]  " + caller + " > " + message);
               break;
            case Level.Error:
               if (exception != null && message != null) {
                  Console.WriteLine(String.Format("{0}[Error] {1} > [ {2} ] : {3}", prefix, caller, message, exception.ToString()));
               }
               else if (exception != null) {
                  Console.WriteLine(String.Format("{0}[Error] {1} > {2}", prefix, caller, exception.ToString()));
               }
               else if (message != null) {
                  Console.WriteLine(prefix + "[Error] " + caller + " > " + message);
               }
               break;
            case Level.Fatal:
               Console.WriteLine(prefix + "[Fatal] " + caller + " > " + message);
               break;
            default:
               Console.WriteLine(prefix + "[???]   " + caller + " > " + message);
               break;
         }
      }

      /// <summary>
      /// Trace, for when you've entered a method or something. Gives a Caller.
      /// </summary>
      public static void Trace(string? message = null) {
         if (message == null) {
            message = GetCaller(false);
            LogMessage(Level.Trace, NoteType.None, null, message, null, message);
         }
         else {
            LogMessage(Level.Trace, NoteType.None, null, message, null, GetCaller(false));
         }
      }

      public static void Trace(ModuleName moduleName, string? message = null) {
         if (message == null) {
            message = GetCaller(false);
            LogMessage(Level.Trace, NoteType.None, moduleName, message, null, message);
         }
         else {
            LogMessage(Level.Trace, NoteType.None, moduleName, message, null, GetCaller(false));
         }
      }

      /// <summary>
      /// Trace, for when you've entered a method or something. Does NOT give a Caller.
      /// </summary>
      public static void TraceShort(string message) {
         LogMessage(Level.Trace, NoteType.None, null, message, null, null);
      }

      public static void TraceBegin() {
         string? caller = GetCaller(false);
         Log.LogMessage(Level.Trace, NoteType.None, null,
            caller + " - Start", null, caller);
      }

      public static void TraceEnd() {
         string? caller = GetCaller(false);
         Log.LogMessage(Level.Trace, NoteType.None, null,
            caller + " - End", null, caller);
      }

      /// <summary>
      /// Just for those little things... But is maybe a bit slow so don't do too much of it.
      /// It would be better to comment these out so it's not really in the code anymore.
      /// It will give a Caller string.
      /// </summary>
      public static void Debug(string message) {
         LogMessage(Level.Debug, NoteType.None, null, message, null, GetCaller(false));
      }

      /// <summary>Just for those little things... Give a length to column all the Console messages under each other. Does NOT give a Caller.</summary>
      /// <param name="message"></param>
      public static void DebugShort(string message) {
         LogMessage(Level.Debug, NoteType.None, null, message, null, null);
      }

      public static void DebugShort(ModuleName moduleName, string message) {
         LogMessage(Level.Debug, NoteType.None, moduleName, message, null, null);
      }

      public static void Debug(ModuleName moduleName, string message) {
         LogMessage(Level.Debug, NoteType.None, moduleName, message, null, GetCaller(false));
      }

      /// <summary>
      /// Standout Notice (at Note level).
      /// It will give a Caller string.
      /// </summary>
      public static void DebugNotice(int length, string message) {
         string? caller = GetCaller(false);
         int extra = 1;
         if (length > 0) {
            extra = length * 5;
         }
         for (int i = 0; i < extra; i++) {
            LogMessage(Level.Note, NoteType.Standout, null, "Dbg> *** " + message + " ***", null, caller);
         }
      }

      /// <summary>
      /// Standout Notice (at Note level).
      /// </summary>
      public static void DebugNoticeShort(int length, string message) {
         int extra = 1;
         if (length > 0) {
            extra = length * 5;
         }
         for (int i = 0; i < extra; i++) {
            LogMessage(Level.Note, NoteType.Standout, null, "Dbg> *** " + message + " ***", null, null);
         }
      }

      /// <summary>
      /// Debug Periodically, ignore if called more often than repeatTime. Updates dt if done.
      /// NOTE: Initial value of dt should be null (but not checked). <b>IMPORTANT</b>: Make sure the variable used is **static**.
      /// </summary>
      /// <param name="repeatTime">Seconds to repeat log.</param>
      /// <returns></returns>
      public static bool DebugPeriodically(ref DateTime? dt, double repeatTime, string message) {
         if (!UpdatePeriodicVar(ref dt, repeatTime)) {
            // Skip.
            return false;
         }
         LogMessage(Level.Debug, NoteType.None, null, message, null, GetCaller(false));
         return true;
      }

      /// <summary>
      /// Debug Periodically, ignore if called more often than repeatTime. Updates dt if done.
      /// </summary>
      /// <param name="repeatTime">Seconds to repeat log.</param>
      /// <returns></returns>
      public static bool DebugShortPeriodically(ref DateTime? dt, double repeatTime, string message) {
         if (!UpdatePeriodicVar(ref dt, repeatTime)) {
            // Skip.
            return false;
         }
         DebugShort(message);
         return true;
      }

      public static bool DebugShortPeriodically(ref DateTime? dt, double repeatTime, ModuleName moduleName, string message) {
         if (!UpdatePeriodicVar(ref dt, repeatTime)) {
            // Skip.
            return false;
         }
         DebugShort(moduleName, message);
         return true;
      }

      /// <summary>Note. Will give a Caller string.</summary>
      public static void Note(NoteType type, string message) {
         LogMessage(Level.Note, type, null, message, null, GetCaller(false));
      }

      /// <summary>Note. Does NOT give a Caller string.</summary>
      public static void NoteNormalShort(string message) {
         LogMessage(Level.Note, NoteType.Normal, null, message, null, null);
      }

      public static void NoteNormalShort(ModuleName moduleName, string message) {
         LogMessage(Level.Note, NoteType.Normal, moduleName, message, null, null);
      }

      /// <summary>Note. Will give a Caller string.</summary>
      public static void NoteBad(string message) {
         LogMessage(Level.Note, NoteType.Bad, null, message, null, GetCaller(false));
      }

      public static void NoteBad(ModuleName moduleName, string message) {
         LogMessage(Level.Note, NoteType.Bad, moduleName, message, null, GetCaller(false));
      }

      /// <summary>Note. Does NOT give a Caller string.</summary>
      public static void NoteBadShort(string message) {
         LogMessage(Level.Note, NoteType.Bad, null, message, null, null);
      }

      public static void NoteBadShort(ModuleName moduleName, string message) {
         LogMessage(Level.Note, NoteType.Bad, moduleName, message, null, null);
      }

      /// <summary>Note. Will give a Caller string.</summary>
      public static void NoteStandout(string message) {
         LogMessage(Level.Note, NoteType.Standout, null, message, null, GetCaller(false));
      }

      public static void NoteStandout(ModuleName moduleName, string message) {
         LogMessage(Level.Note, NoteType.Standout, moduleName, message, null, GetCaller(false));
      }

      /// <summary>Note. Does NOT give a Caller string.</summary>
      public static void NoteStandoutShort(string message) {
         LogMessage(Level.Note, NoteType.Standout, null, message, null, null);
      }

      public static void NoteStandoutShort(ModuleName moduleName, string message) {
         LogMessage(Level.Note, NoteType.Standout, moduleName, message, null, null);
      }

      /// <summary>Alternates between two colours - so that you can tell when method is called multiple times.</summary>
      public static void NoteAltShort(string message) {
         LogMessage(Level.Note, NoteType.Alt, null, message, null, null);
      }

      /// <summary>Note. Generate standard errors.</summary>
      public static void NoteBadAlreadyExists() {
         LogMessage(Level.Note, NoteType.Bad, null, GetStandardErrorText(StandardError.AlreadyExists), null, GetCaller(false));
      }

      /// <summary>Note. Generate standard errors.</summary>
      public static void NoteBadNotImplemented() {
         LogMessage(Level.Note, NoteType.Bad, null, GetStandardErrorText(StandardError.NotImplemented), null, GetCaller(false));
      }

      /// <summary>Note. Generate standard errors.</summary>
      public static void NoteBadNotSetup() {
         LogMessage(Level.Note, NoteType.Bad, null, GetStandardErrorText(StandardError.NotSetup), null, GetCaller(false));
      }

      /// <summary>
      /// Note, but only log it every so often.
      /// </summary>
      /// <param name="repeatTime">Seconds to repeat log.</param>
      /// <param name="noteType"></param>
      /// <param name="message"></param>
      /// <returns>true if it was logged, false if within repeat time.</returns>
      public static bool NotePeriodically(ref DateTime? dt, double repeatTime, NoteType noteType,
         string message, byte a = 0, // Just to keep the method signature unique.
         string? caller = null) {
         var updated = UpdatePeriodicVar(ref dt, repeatTime);
         if (updated) {
            LogMessage(Level.Note, noteType, null, message, null, GetCaller(false, caller));
         }
         return updated;
      }

      /// <summary>
      /// NoteBadPeriodically
      /// </summary>
      /// <param name="repeatTime">Seconds to repeat log.</param>
      /// <param name="message"></param>
      /// <returns>true if it was logged, false if within repeat time.</returns>
      public static bool NoteBadPeriodically(ref DateTime? dt, double repeatTime, string message) {
         return NotePeriodically(ref dt, repeatTime, NoteType.Bad, message, 0, GetCaller(false));
      }

      private static bool UpdatePeriodicVar(ref DateTime? dt, double repeatTime) {
         if (!dt.HasValue) {
            dt = DateTime.MinValue;
         }
         if (DateTime.Now < dt.Value) {
            // Skip.
            return false;
         }
         dt = DateTime.Now.AddSeconds(repeatTime);
         return true;
      }

      /// <summary>
      /// Standout Notice (at Note level).
      /// </summary>
      public static void Notice(int extraLines, string message) {
         int extra = 1;
         if (extraLines > 0) {
            extra = extraLines * 5;
         }
         for (int i = 0; i < extra; i++) {
            Note(NoteType.Standout, "Dbg> *** " + message + " ***");
         }
      }

      /// <summary>For normal logging - generally not Debug messages.</summary>
      public static void Info(string message) {
         LogMessage(Level.Info, NoteType.None, null, message, null, GetCaller(false));
      }

      public static void Info(ModuleName moduleName, string message) {
         LogMessage(Level.Info, NoteType.None, moduleName, message, null, GetCaller(false));
      }

      /// <summary>For normal logging - generally not Debug messages. Does NOT give a Caller string.</summary>
      public static void InfoShort(string message) {
         LogMessage(Level.Info, NoteType.None, null, message, null, null);
      }

      public static void InfoShort(ModuleName moduleName, string message) {
         LogMessage(Level.Info, NoteType.None, moduleName, message, null, null);
      }

      /// <summary>
      /// For logging warnings - like "file not found", will continue with logic.
      /// Gives a caller string.
      /// </summary>
      public static void Warning(string message) {
         LogMessage(Level.Warning, NoteType.None, null, message, null, GetCaller(true));
      }

      public static void Warning(ModuleName moduleName, string message) {
         LogMessage(Level.Warning, NoteType.None, moduleName, message, null, GetCaller(true));
      }

      /// <summary>
      /// For logging warnings - like "file not found", will continue with logic. Gives a blank caller string.
      /// </summary>
      public static void WarningShort(string message) {
         LogMessage(Level.Warning, NoteType.None, null, message, null, null);
      }

      /// <summary>
      /// For logging errors (expected errors - e.g. corrupt data) - maybe they should (no,don't think you should) report to user, but program continues.
      /// Gives a caller string.
      /// </summary>
      public static void Error(string message) {
         LogMessage(Level.Error, NoteType.None, null, message, null, GetCaller(true));
      }

      public static void Error(ModuleName moduleName, string message) {
         LogMessage(Level.Error, NoteType.None, moduleName, message, null, GetCaller(true));
      }

      /// <summary>Gives a blank caller string.</summary>
      public static void ErrorShort(string message) {
         LogMessage(Level.Error, NoteType.None, null, message, null, null);
      }

      public static void ErrorShort(ModuleName moduleName, string message) {
         LogMessage(Level.Error, NoteType.None, moduleName, message, null, null);
      }

      /// <summary>
      /// Easy way to change between warning and error without changing logic. Gives a caller string.
      /// </summary>
      public static void WarningOrError(bool showWarningsNotErrors, string message) {
         if (showWarningsNotErrors) {
            LogMessage(Level.Warning, NoteType.None, null, message, null, GetCaller(true));
         }
         else {
            LogMessage(Level.Error, NoteType.None, null, message, null, GetCaller(true));
         }
      }

      public static void WarningOrError(ModuleName moduleName, bool showWarningsNotErrors, string message) {
         if (showWarningsNotErrors) {
            LogMessage(Level.Warning, NoteType.None, moduleName, message, null, GetCaller(true));
         }
         else {
            LogMessage(Level.Error, NoteType.None, moduleName, message, null, GetCaller(true));
         }
      }

      /// <summary>Log the exception - with a message if you want. Gives a caller string.</summary>
      public static void Exception(Exception ex, string? exceptionMessage = null) {
         LogMessage(Level.Error, NoteType.None, null, exceptionMessage, ex, GetCaller(true));
      }

      public static void Exception(ModuleName moduleName, Exception ex, string? exceptionMessage = null) {
         LogMessage(Level.Error, NoteType.None, moduleName, exceptionMessage, ex, GetCaller(true));
      }

      /// <summary>Log the exception as a Note/Bad. Gives a caller string.</summary>
      public static void ExceptionNoteBad(Exception ex, string? exceptionMessage = null) {
         LogMessage(Level.Note, NoteType.Bad, null, exceptionMessage, ex, GetCaller(true));
      }

      /// <summary>These are the standard error messages.</summary>
      public enum StandardError {
         /// <summary>Something already exists. Generally an Error.</summary>
         AlreadyExists,

         /// <summary>Something already setup (can't setup twice). Generally an Error.</summary>

         AlreadySetup,
         /// <summary>Seems to be incorrect parameters. Generally an Error.</summary>

         BadParameters,
         /// <summary>Cannot call method at this time. Generally an Error.</summary>
         CannotCallNow,

         /// <summary>Something disposed and no longer exists. Generally an Error.</summary>
         Disposed,

         /// <summary>Trying to remove something which doesn't exist. Generally an Error.</summary>
         DoesNotExist,

         /// <summary>An unknown internal error occurred. Generally an Error.</summary>
         InternalError,

         /// <summary>Needs updating (like a Dictionary outputting a stock error). Generally an Error.</summary>
         NeedsUpdating,

         /// <summary>No file access. Generally an Error.</summary>
         NoAccess,

         /// <summary>No data found - e.g. loading stream, does not mean EOS (EndOfStream). Generally an Error.</summary>
         NoData,

         /// <summary>Memory not available. Generally an Error.</summary>
         NoMemory,

         /// <summary>A method is not implemented. Generally a Warning.</summary>
         NotImplemented,

         /// <summary>A method is not supported by the library. Generally an Error.</summary>
         NotSupported,

         /// <summary>Such method not tested. Generally a Warning.</summary>
         NotTested,

         /// <summary>Value not in length. Generally an Error.</summary>
         NotValid,

         /// <summary>Cannot verifiy. Generally an Error.</summary>
         NotVerified,

         /// <summary>Something not yet setup (needs setting up first). Generally a Warning.</summary>
         NotSetup,

         /// <summary>The programmer wrote bad code, as it should not get here. Generally a Warning.</summary>
         ShouldNotGetHere
      }

      [DebuggerStepThrough]
      private static string GetStandardErrorText(StandardError standardError) {
         switch (standardError) {
            case StandardError.AlreadyExists: return "Already exists.";
            case StandardError.AlreadySetup: return "Already setup.";
            case StandardError.BadParameters: return "Incorrect parameters.";
            case StandardError.CannotCallNow: return "Cannot call now.";
            case StandardError.Disposed: return "Disposed.";
            case StandardError.DoesNotExist: return "Does not exist.";
            case StandardError.InternalError: return "Internal error.";
            case StandardError.NeedsUpdating: return "Needs updating.";
            case StandardError.NoAccess: return "No access.";
            case StandardError.NoData: return "No data.";
            case StandardError.NoMemory: return "No memory.";
            case StandardError.NotImplemented: return "Not implemented.";
            case StandardError.NotSupported: return "Not supported.";
            case StandardError.NotTested: return "Not tested.";
            case StandardError.NotValid: return "Not valid.";
            case StandardError.NotVerified: return "Not verified.";
            case StandardError.NotSetup: return "Not setup.";
            case StandardError.ShouldNotGetHere: return "Should not get here.";
         }
         return "An unknown error occurred.";
      }

      /// <summary>Give a standard error. Will give a Caller string.</summary>
      public static void Error(StandardError standardError) {
         DoError(null, GetStandardErrorText(standardError), GetCaller(true));
      }

      public static void Error(ModuleName moduleName, StandardError standardError) {
         DoError(moduleName, GetStandardErrorText(standardError), GetCaller(true));
      }

      public static void ErrorAlreadyExists(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.AlreadyExists, GetCaller(true));
      }

      public static void ErrorAlreadySetup(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.AlreadySetup, GetCaller(true));
      }

      public static void ErrorBadParameters(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.BadParameters, GetCaller(true));
      }

      public static void ErrorCannotCallNow(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.CannotCallNow, GetCaller(true));
      }
      public static void ErrorDoesNotExist(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.DoesNotExist, GetCaller(true));
      }

      public static void ErrorDisposed(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.Disposed, GetCaller(true));
      }

      public static void ErrorInternalError(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.InternalError, GetCaller(true));
      }

      public static void ErrorNeedsUpdating(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.NeedsUpdating, GetCaller(true));
      }

      public static void ErrorNoAccess(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.NoAccess, GetCaller(true));
      }

      public static void ErrorNoData(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.NoData, GetCaller(true));
      }

      public static void ErrorNoMemory(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.NoMemory, GetCaller(true));
      }

      public static void ErrorNotImplemented(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.NotImplemented, GetCaller(true));
      }

      public static void ErrorNotSupported(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.NotSupported, GetCaller(true));
      }

      public static void ErrorNotTested(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.NotTested, GetCaller(true));
      }

      public static void ErrorNotValid(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.NotValid, GetCaller(true));
      }

      public static void ErrorNotVerified(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.NotVerified, GetCaller(true));
      }

      public static void ErrorNotSetup(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.NotSetup, GetCaller(true));
      }

      public static void ErrorShouldNotGetHere(ModuleName? moduleName = null) {
         DoStandardError(moduleName, StandardError.ShouldNotGetHere, GetCaller(true));
      }

      private static void DoError(ModuleName? moduleName, string message, string? caller) {
         LogMessage(Level.Error, NoteType.None, moduleName, message, null, caller);
      }

      private static void DoStandardError(ModuleName? moduleName, StandardError standardError, string? caller) {
         LogMessage(Level.Error, NoteType.None, moduleName,
            GetStandardErrorText(standardError), null, caller);
      }

      /// <summary>Give a standard warning. Will give a Caller string.</summary>
      public static void Warning(StandardError standardError, byte sep = 0, string caller = "") {
         DoWarning(null, GetStandardErrorText(standardError), GetCaller(true));
      }

      public static void Warning(ModuleName moduleName, StandardError standardError, byte sep = 0, string caller = "") {
         DoWarning(moduleName, GetStandardErrorText(standardError), GetCaller(true));
      }

      public static void WarningAlreadySetup(ModuleName? moduleName = null) {
         DoStandardWarning(moduleName, StandardError.AlreadySetup, GetCaller(true));
      }

      public static void WarningNeedsUpdating(ModuleName? moduleName = null) {
         DoStandardWarning(moduleName, StandardError.NeedsUpdating, GetCaller(true));
      }

      public static void WarningNotImplemented(ModuleName? moduleName = null) {
         DoStandardWarning(moduleName, StandardError.NotImplemented, GetCaller(true));
      }

      public static void WarningNotSetup(ModuleName? moduleName = null) {
         DoStandardWarning(moduleName, StandardError.NotSetup, GetCaller(true));
      }

      public static void WarningNotTested(ModuleName? moduleName = null) {
         DoStandardWarning(moduleName, StandardError.NotTested, GetCaller(true));
      }

      private static void DoWarning(ModuleName? moduleName, string message, string? caller) {
         LogMessage(Level.Warning, NoteType.None, moduleName, message, null, caller);
      }

      private static void DoStandardWarning(ModuleName? moduleName, StandardError standardError, string? caller) {
         LogMessage(Level.Warning, NoteType.None, moduleName,
            GetStandardErrorText(standardError), null, caller);
      }

      /// <summary>
      /// If bad, log an error and return false.
      /// Will give a Caller string.
      /// </summary>
      /// <returns>toCheck.</returns>
      public static bool CheckOk(bool toCheck, string errorMessage) {
         if (toCheck) {
            return true;
         }
         DoError(null, errorMessage, GetCaller(true));
         return false;
      }

      /// <summary>
      /// If bad, log an error and return false.
      /// Will give a Caller string.
      /// </summary>
      /// <returns>toCheck.</returns>
      public static bool CheckOk(bool toCheck, StandardError eError) {
         if (toCheck) {
            return true;
         }
         DoStandardError(null, eError, GetCaller(true));
         return false;
      }

      /// <summary>
      /// If the object is null, log an error and return false. Will give a Caller string.
      /// </summary>
      /// <returns>If exists.</returns>
      public static bool CheckIfExists(object? objectThatShouldExist) {
         if (objectThatShouldExist != null) {
            return true;
         }
         DoStandardError(null, StandardError.DoesNotExist, GetCaller(true));
         return false;
      }

      /// <summary>
      /// Exit the program (e.g. in run-time errors), but using an exception (instead of Environment.Exit oor Application.Exit)
      /// so that try catch blocks near the main loop can work to clean up (e.g. save last state to disk). // Gives a caller string.
      /// </summary>
      public static void ExitPopup(string message) {
         LogMessage(Level.Fatal, NoteType.None, null, "(Exit) " + message, null, GetCaller(true));
         throw new Exception("Exiting... [ " + message + " ]");
      }

      /// <summary>
      /// Set once an Error or Fatal message has been logged.
      /// </summary>
      public static bool AnErrorOccurred = false;

      [DebuggerStepThrough]
      public static string GetExceptionAsString(Exception ex) {
         string temp = "";
         if (ex.Message.Length > 0) {
            temp += "[ " + ex.Message + " ]";
         }
         if (ex.InnerException != null && ex.InnerException.Message.Length > 0) {
            if (ex.Message.Length > 0) {
               temp += " - ";
            }
            temp += "[ " + ex.InnerException.Message + " ]";
         }
         return temp;
      }
#if !TRIAL_VERSION
      /// <summary>Implicit assert - similar to Log.ExitPopup</summary>
      [DebuggerStepThrough]
      public static void Assert(bool condition, string message = "") {
         if (!condition) {
            LogMessage(Level.Fatal, NoteType.None, null, "(Assert) " + message, null, GetCaller(true));
            throw new Exception("Assert!   " + message);
         }
      }

      /// <summary>Does a Log.ExitPopup if condition is false, with a standard error message. There is no alternative Warning version as there should not be Asserts to check for Warnings (that are not failings).</summary>
      [DebuggerStepThrough]
      public static void Assert(bool condition, StandardError standardError) {
         if (!condition) {
            LogMessage(Level.Fatal, NoteType.None, null, "(Assert) " + GetStandardErrorText(standardError), null, GetCaller(true));
            throw new Exception("Assert!   " + GetStandardErrorText(standardError));
         }
      }
#endif

      [MethodImplAttribute(MethodImplOptions.NoInlining)]
      private static string GetCaller(bool isErrorOrWarning, string? callerIn = null) {
         if (callerIn.HasContent()) {
            return callerIn;
         }
         #if !TRIAL_VERSION
         string result;
         try {
            if (isErrorOrWarning) {
               var stackTrace = new StackTrace(2, false);
               var frame0 = stackTrace.GetFrame(0).GetMethod();
               var frame1 = stackTrace.GetFrame(1)?.GetMethod();
               if (frame1 != null) {
                  result = frame1.DeclaringType.FullName + "::" + frame1.Name + " -> " +
                     frame0.DeclaringType.FullName + "::" + frame0.Name;
               }
               else {
                  result = frame0.DeclaringType.FullName + "::" + frame0.Name;
               }
            }
            else {
               var frame0 = new StackTrace(2, false).GetFrame(0).GetMethod();
               result = frame0.DeclaringType.Name + "::" + frame0.Name;
            }
         }
         catch (Exception) {
            result = "??";
         }
         return result;
        #else
            return "";
        #endif
      }
   }
}

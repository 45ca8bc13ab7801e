#if SERVER
using Engine;
#endif
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace Engine
{
    using System;

    public static class TimeCalls
    {
        public const string PREFIX = "~~~ ";

        [Conditional("LOG_TIME_CALLS")]
        [DebuggerStepThrough]
        public static void LogAllToConsoleOnly()
        {
        }

        [Conditional("LOG_TIME_CALLS")]
        [DebuggerStepThrough]
        public static void SetStartupTime(DateTime startTime, bool consoleOnly = false)
        {
        }

        [Conditional("LOG_TIME_CALLS")]
        [DebuggerStepThrough]
        public static void ClassConstructor(DateTime classCreationTime, bool consoleOnly = false,
            byte sep = 0,
            [CallerMemberName] string caller = "",
            [CallerFilePath] string fileName = "")
        {
        }

        [Conditional("LOG_TIME_CALLS")]
        [DebuggerStepThrough]
        public static void Begin(bool consoleOnly = false,
            byte sep = 0,
            [CallerMemberName] string caller = "",
            [CallerFilePath] string fileName = "")
        {
        }

        [Conditional("LOG_TIME_CALLS")]
        [DebuggerStepThrough]
        public static void Step(string message, bool consoleOnly = false,
            byte sep = 0,
            [CallerMemberName] string caller = "",
            [CallerFilePath] string fileName = "")
        {
        }

        [Conditional("LOG_TIME_CALLS")]
        [DebuggerStepThrough]
        public static void End(string message = null, bool consoleOnly = false,
            byte sep = 0,
            [CallerMemberName] string caller = "",
            [CallerFilePath] string fileName = "")
        {
        }

        [Conditional("LOG_TIME_CALLS")]
        [DebuggerStepThrough]
        public static void OutputShort(string message, bool consoleOnly = false)
        {
        }

        [Conditional("LOG_TIME_CALLS")]
        [DebuggerStepThrough]
        public static void OutputToConsoleShort(string message)
        {
        }
    }
}

namespace Engine
{
    // The complexity of this class is to enable messages about the conditions
    // to be displayed to help with debugging.
    public static class Condition
    {
        public static bool True()
        {
            return true;
        }

        /// <summary>
        /// The message goes to the debug log at level 0 and the result is still a constant, so the
        /// log shows which branch was taken.
        /// </summary>
        public static bool True(string message)
        {
            Log.DebugNotice(0, message);
            return true;
        }

        public static bool False()
        {
            return false;
        }

        public static bool False(string message)
        {
            // Prefixed with "Not " so the log shows the condition failed.
            Log.DebugNotice(0, "Not " + message);
            return false;
        }
    }
}

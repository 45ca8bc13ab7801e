/*
 * Wraps the cross-platform clipboard plugin in calls that catch and log plugin exceptions, so
 * callers see failure as false or null.
 */
using Plugin.Clipboard;

namespace Engine
{
    public static class Clipboard
    {
        public static bool IsAvailable() => true;

        /// <summary>
        /// Null is logged as an error, while an empty string is refused quietly; true means the
        /// plugin accepted the text.
        /// </summary>
        public static bool PushString(string str)
        {
            if (str == null)
            {
                Log.Error("Invalid parameters");
                return false;
            }
            if (str.IsEmpty())
            {
                return false;
            }

            try
            {
                CrossClipboard.Current.SetText(str);
                return true;
            }
            catch (System.Exception ex)
            {
                Log.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Blocks on the plugin's asynchronous read, and a failed read gives null. A maxLength of
        /// zero or less means no limit, and 4 turns "abcdef" into "abcd".
        /// </summary>
        public static string GetString(int maxLength = -1)
        {
            string ret = null;
            try
            {
                var task = CrossClipboard.Current.GetTextAsync();
                ret = task.Result;
            }
            catch (System.Exception ex)
            {
                Log.Exception(ex);
            }
            if (maxLength > 0 && ret.HasContent() && ret.Length > maxLength)
            {
                return ret.Substring(0, maxLength);
            }
            return ret;
        }
    }
}

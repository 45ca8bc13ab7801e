/*
 * Lets engine code test and compare strings without null checks, count substring matches and call
 * path helpers on a string. The filename methods pass their work to PathUtilities.
 */
using System;

namespace Engine
{
    /// <summary>
    /// Null-safe string tests used throughout the engine; a null string counts as empty.
    /// </summary>
    public static class StringExtensions
    {
        public static bool IsEmpty(this string s)
        {
            return string.IsNullOrEmpty(s);
        }

        public static bool HasContent(this string s)
        {
            return !string.IsNullOrEmpty(s);
        }

        /// <summary>
        /// Exact (ordinal) comparison; two nulls are equal.
        /// </summary>
        public static bool Is(this string s, string other)
        {
            return string.Equals(s, other, StringComparison.Ordinal);
        }

        public static bool IsCaseInsensitive(this string s, string other)
        {
            return string.Equals(s, other, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// This uses the current culture's case rules, so it can disagree with IsCaseInsensitive
        /// for letters whose casing depends on the language.
        /// </summary>
        public static bool IsCaseInsensitiveForCurrentCulture(this string s, string other)
        {
            return string.Equals(s, other, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Counts occurrences that do not overlap; "aaa" holds "aa" once.
        /// </summary>
        public static int CountOccurrencesOfString(this string s, string target)
        {
            // An empty target must return early, because IndexOf would find it at every start
            // index and the loop below would never end.
            if (s.IsEmpty() || target.IsEmpty()) { return 0; }
            int count = 0;
            // Each search restarts just past the previous match, so "ab" in "abab" is found at 0
            // and then 2, giving 2.
            for (int i = s.IndexOf(target, StringComparison.Ordinal); i >= 0; i = s.IndexOf(target, i + target.Length, StringComparison.Ordinal))
            {
                count++;
            }
            return count;
        }

        public static string GetFilenameWithoutPath(this string fileName)
        {
            return PathUtilities.GetFilenameWithoutPath(fileName);
        }

        public static string GetExtensionFromFilename(this string fileName, bool lowerCase = true)
        {
            string ext = PathUtilities.GetExtensionFromFilename(fileName, false);
            // Lowercasing is culture-invariant, and a null extension stays null.
            return lowerCase ? ext?.ToLowerInvariant() : ext;
        }

        public static bool IsPathDivider(this char c)
        {
            return c == '/' || c == '\\';
        }
    }
}

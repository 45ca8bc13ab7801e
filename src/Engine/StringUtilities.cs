// ReSharper disable RedundantStringFormatCall
namespace Engine
{
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using System;
    using System.Linq;

    public static class StringUtilities
    {
        /// <summary>
        /// Removes only the run of '\r' and '\n' at the end. For example, "ab\r\ncd\r\n" gives
        /// "ab\r\ncd".
        /// </summary>
        public static string RemoveAnyCarriageReturnsFromEndOfString(string str)
        {
            if (str.IsEmpty())
                return str;
            if (!str.Contains('\r') && !str.Contains('\n'))
                return str;
            return str.TrimEnd('\r', '\n');
        }

        /// <summary>
        /// Only the ASCII letters count, so accented or other non-Latin letters give false.
        /// </summary>
        public static bool IsCharBetweenAAndZ(char c)
        {
            if ((c >= 'A') && (c <= 'Z'))
                return true;
            if ((c >= 'a') && (c <= 'z'))
                return true;
            return false;
        }

        /// <summary>
        /// Digits and ASCII letters always pass. Space, '.', ',' and '-' pass only when their flag
        /// is set; every other character fails.
        /// </summary>
        public static bool IsCharAlphaNumeric(char c, bool allowSpaces = false,
            bool allowDots = false, bool allowCommas = false, bool allowDashes = false)
        {
            if ((c >= 'A') && (c <= 'Z'))
                return true;
            if ((c >= 'a') && (c <= 'z'))
                return true;
            if ((c >= '0') && (c <= '9'))
                return true;
            if (allowSpaces && (c == ' '))
                return true;
            if (allowDots && (c == '.'))
                return true;
            if (allowCommas && (c == ','))
                return true;
            if (allowDashes && (c == '-'))
                return true;

            return false;
        }

        /// <summary>
        /// An empty string gives false, so at least one character is needed. Otherwise every
        /// character must pass IsCharAlphaNumeric with the same flags.
        /// </summary>
        public static bool IsStringAlphaNumeric(string str, bool allowSpaces = false,
            bool allowDots = false, bool allowCommas = false, bool allowDashes = false)
        {
            if (str.IsEmpty())
                return false;

            int i;
            int len;

            for (i = 0, len = str.Length; i < len; i++)
            {
                if (!IsCharAlphaNumeric(str[i], allowSpaces, allowDots, allowCommas, allowDashes))
                    return false;
            }

            return true;
        }

        public static bool DoesStringHaveAnyEnglishLetters(string str)
        {
            if (str.IsEmpty())
                return false;

            foreach (char c in str)
            {
                if ((c >= 'A') && (c <= 'Z'))
                    return true;
                if ((c >= 'a') && (c <= 'z'))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the rest of str from the first match onward. For example, "key=value" with "="
        /// gives "value" when returnPositionAtEndOfMatch is true and "=value" when it is false. No
        /// match gives null.
        /// </summary>
        public static string GetStringInString(string str, string matchStr, bool returnPositionAtEndOfMatch)
        {
            if (str.IsEmpty())
                return null;

            if ((matchStr == null) || matchStr.IsEmpty())
            {
                Log.ErrorBadParameters();
                return null;
            }

            int pos = str.IndexOf(matchStr);
            if (pos < 0)
                return null;

            if (returnPositionAtEndOfMatch)
                return str.Substring(pos + matchStr.Length);

            return str.Substring(pos);
        }

        /// <summary>
        /// Returns the text between the first startMatch and the first endMatch that follows it. It
        /// gives "" when they are adjacent and null when either one is missing.
        /// </summary>
        public static string GetStringInBetweenStrings(string str, string startMatch, string endMatch)
        {
            if (str.IsEmpty())
                return null;

            if ((startMatch == null) || startMatch.IsEmpty())
            {
                Log.ErrorBadParameters();
                return null;
            }

            if ((endMatch == null) || endMatch.IsEmpty())
            {
                Log.ErrorBadParameters();
                return null;
            }

            int start = str.IndexOf(startMatch);
            if (start < 0)
                return null;

            start += startMatch.Length;

            int endMatchLength = endMatch.Length;
            // searchLength is the last offset where a full endMatch still fits. For example,
            // "[ab]" with "[" and "]" gives start 1 and searchLength 4-1-1 = 2. Offset 2 holds
            // "]", so the result is Substring(1, 2), which is "ab".
            int searchLength = str.Length - start - endMatchLength;
            if (searchLength < 0)
                return null;

            for (int i = 0; i <= searchLength; i++)
            {
                if (str.Substring(start + i).Substring(0, endMatchLength).Is(endMatch.Substring(0, endMatchLength)))
                {
                    string strReturn = "";
                    if (i > 0)
                        strReturn = str.Substring(start, i);

                    return strReturn;
                }
            }

            return null;
        }

        /// <summary>
        /// Changes s in place through ref. With dotsAtEnd, the result, dots included, is exactly
        /// maxLength long. For example, "abcdefgh" with 5 gives "ab...".
        /// </summary>
        public static void ShortenStringIfNeeded(ref string s, int maxLength, bool dotsAtEnd = false)
        {
            if (s.IsEmpty())
                return;
            if (s.Length <= maxLength)
                return;

            if (dotsAtEnd)
            {
                // Three characters are needed for the dots, so a smaller limit logs and leaves s
                // unchanged.
                if (maxLength < 3)
                {
                    Log.ErrorBadParameters();
                    return;
                }
                else
                {
                    s = s.Substring(0, maxLength - 3) + "...";
                }
            }
            else
            {
                s = s.Substring(0, maxLength);
            }
        }

        public static string RemoveLastCommaFromString(string s)
        {
            if (s == null)
                return s;
            // ", " is tested before ",", so "a, " loses both characters and becomes "a", while
            // "a," becomes "a". Only one trailing comma is removed.
            if (s.EndsWith(", "))
                return s.Substring(0, s.Length - 2);
            if (s.EndsWith(","))
                return s.Substring(0, s.Length - 1);

            return s;
        }

        /// <summary>
        /// Returns the zero-based index of the first c, or -1 for an empty string or no match.
        /// </summary>
        public static int GetFirstOccurenceOfCharacterInString(string str, char c)
        {
            if (str.IsEmpty())
                return -1;

            int len = str.Length;
            for (int i = 0; i < len; i++)
            {
                if (str[i] == c)
                    return i;
            }

            return -1;
        }
        
        public static string GetStringAfterReplacingStringInStringOnce(string stringIn,
            string replaceStr, string withStr, bool caseSensitive, bool matchWordOnly)
        {
            // withStr must be non-empty, so this method cannot delete text by replacing it with
            // "".
            if ((stringIn == null) || (replaceStr == null) || replaceStr.IsEmpty() || withStr.IsEmpty())
            {
                Log.ErrorBadParameters();
                return null;
            }

            // An empty input gives null, which callers cannot tell apart from the no-match result
            // below.
            if (stringIn.IsEmpty())
                return null;

            Regex regex;
            // replaceStr is escaped before it goes into the pattern, so its regex characters
            // match literally. The greedy first group makes the last occurrence the one replaced: "a-b-a"
            // with "a" and "X" gives "a-b-X". '.' does not match a newline, so text with an inner
            // line break does not match and gives null.
            if (matchWordOnly)
                regex = new Regex(@"^(.*)\b" + Regex.Escape(replaceStr) + @"\b(.*)$",
                    caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
            else
                regex = new Regex(@"^(.*)" + Regex.Escape(replaceStr) + @"(.*)$",
                    caseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);

            Match match = regex.Match(stringIn);
            if (!match.Success)
                return null;

            // Joins the text before the match, withStr and the text after the match.
            return (match.Groups[1] != null ? match.Groups[1].ToString() : "") + withStr +
                   (match.Groups[2] != null ? match.Groups[2].ToString() : "");
        }

        public static string RemoveFirstOccurenceOfStringFromString(string str, string matchStr, out bool foundMatch)
        {
            // foundMatch is cleared first so that every early return reports no match.
            foundMatch = false;
            if (str.IsEmpty() || (matchStr == null) || matchStr.IsEmpty())
                return str;

            int pos = str.IndexOf(matchStr);
            if (pos < 0)
                return str;

            if ((pos + matchStr.Length) > str.Length)
                return str;

            try
            {
                // Removes only the first occurrence. For example, "a-b-a" with "a" gives "-b-a"
                // and sets foundMatch.
                string ret = str.Remove(pos, matchStr.Length);
                foundMatch = true;
                return ret;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return str;
            }
        }

        /// <summary>
        /// Adds an "s" unless the number is 1 or -1, so 0 and 2 both pluralize, as in "cat" to
        /// "cats". Words already ending in "s" are left alone, so "bus" stays "bus".
        /// </summary>
        public static string PluraliseStringIfNeededBasic(string str, int number)
        {
            if (Math.Abs(number) == 1)
                return str;
            if (str.IsEmpty())
                return str;
            if (str.EndsWith("s"))
                return str;

            return str + "s";
        }
    }
}

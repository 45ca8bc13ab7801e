/*
 * Gathers diagnostic text: Android and app version strings, the kernel version parsed from
 * /proc/version, and lines of the device log read by running logcat as a child process. Every
 * method except CollectLogs catches its errors and returns a fallback string.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Android.Content;
using Java.IO;

namespace Engine.Android
{
    public class LogCollector
    {
        public String GetAndroidVersionNumber()
        {
            String AndroidProductNumber = String.Empty;
            String AndroidProductName = String.Empty;
            String AndroidProductCode = String.Empty;
            try { AndroidProductNumber = global::Android.OS.Build.VERSION.Codename; }
            catch { }

            try { AndroidProductName = global::Android.OS.Build.VERSION.Sdk; }
            catch { }

            try { AndroidProductCode = global::Android.OS.Build.VERSION.SdkInt.ToString(); }
            catch { }

            // Format is Sdk (SdkInt) [Codename]; any part whose read threw stays empty.
            return string.Format("{0} ({1}) [{2}]", AndroidProductName, AndroidProductCode, AndroidProductNumber);
        }

        public String GetVersionNumber(Context context)
        {
            String version = "?";
            try
            {
                global::Android.Content.PM.PackageInfo packageInfo = context.PackageManager.GetPackageInfo(context.PackageName, 0);
                // Gives VersionName (VersionCode); "?" remains if the package lookup throws.
                version = packageInfo.VersionName + " (" + packageInfo.VersionCode + ")";
            }
            catch { }
            return version;
        }

        public List<String> CollectLogs(String thatContainsRegEx = null, String startAfter = null)
        {
            var list = new List<String>();

            List<String> commands = new List<String>();

            commands.Add("logcat");
            // -d makes logcat dump the current buffer and exit, which lets the read loop below
            // reach end of stream.
            commands.Add("-d");

            // With a pattern, output is limited to this process's id, and the pattern and thread
            // format options are appended.
            if (thatContainsRegEx != null)
            {
                int pid = System.Diagnostics.Process.GetCurrentProcess().Id;
                commands.Add("--pid=" + pid);

                commands.Add(" -e \"" + thatContainsRegEx + "\"");
                commands.Add(" -v thread");
            }

            BufferedReader bufferedReader = new BufferedReader(new InputStreamReader(Java.Lang.Runtime.GetRuntime().Exec(commands.ToArray()).InputStream));
            string lineReadFromLog;
            while ((lineReadFromLog = bufferedReader.ReadLine()) != null)
            {
                // With startAfter set, only lines containing it are kept, as the text after its
                // first occurrence: "  x ID:abc" with "ID:" trims to "x ID:abc", index 2, giving
                // "abc", while a line ending in the marker is dropped.
                if (StringExtensions.HasContent(startAfter))
                {
                    lineReadFromLog = lineReadFromLog.Trim();
                    var indexOf = lineReadFromLog.IndexOf(startAfter);

                    if (indexOf >= 0)
                    {
                        if (indexOf + startAfter.Length < lineReadFromLog.Length)
                        {
                            list.Add(lineReadFromLog.Substring(indexOf + startAfter.Length));
                        }
                    }
                }
                else
                {
                    // Without startAfter every line is kept, trimmed.
                    list.Add(lineReadFromLog.Trim());
                }
            }

            return list;
        }

        public String GetKernelVersion()
        {
            try
            {
                String procVersionStr;
                // Only the first line is read; the reader is closed in finally even if ReadLine
                // throws.
                BufferedReader reader = new BufferedReader(new FileReader("/proc/version"), 256);
                try
                {
                    procVersionStr = reader.ReadLine();
                }
                finally
                {
                    reader.Close();
                }

                const String PROC_VERSION_REGEX =
                    "\\w+\\s+" + /* ignore: Linux */
                    "\\w+\\s+" + /* ignore: version */
                    "([^\\s]+)\\s+" + /* group 1: 2.6.22-omap1 */
                    "\\(([^\\s@]+(?:@[^\\s.]+)?)[^)]*\\)\\s+" + /* group 2: (xxxxxx@xxxxx.constant) */
                    "\\([^)]+\\)\\s+" + /* ignore: (gcc ...) */
                    "([^\\s]+)\\s+" + /* group 3 */
                    "(?:PREEMPT\\s+)?" + /* ignore: PREEMPT */
                    "(.+)"; /* group 4 */

                // Matches() requires the pattern to cover the whole line, not just part of it.
                Java.Util.Regex.Matcher m = Java.Util.Regex.Pattern.Compile(PROC_VERSION_REGEX).Matcher(procVersionStr);

                if (!m.Matches())
                {
                    return "Unavailable";
                }
                else if (m.GroupCount() < 4)
                {
                    return "Unavailable";
                }
                else
                {
                    // Output is group 1, a newline, groups 2 and 3 joined by a space, a newline,
                    // then group 4.
                    return (new StringBuilder(m.Group(1)).Append("\n")
                            .Append(m.Group(2)).Append(" ")
                            .Append(m.Group(3)).Append("\n")
                            .Append(m.Group(4))).ToString();
                }
            }
            catch
            {
                // Any failure, such as an unreadable file, yields the same "Unavailable" as a
                // failed match.
                return "Unavailable";
            }
        }
    }
}

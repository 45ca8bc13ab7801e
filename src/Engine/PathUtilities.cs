/*
 * Splits and normalizes paths as plain strings, treating both '/' and '\\' as folder dividers and
 * writing '/' whenever it rewrites one. Most lookups rely on the private GetLastSlashPosition and
 * GetLastDotPosition, which scan backwards from the end of the string. Callers combine them. For
 * example, GetFilenameWithoutPathWithoutExtension strips the extension first and the folders
 * second, and GetParentFolderInPath trims off the result of GetLastSubFolderInPath. Problems are
 * logged and give null, or sometimes "", rather than an exception. Only Join touches the file
 * system, and only when asked through its optional checks.
 */
using System.Diagnostics.CodeAnalysis;
using Engine;

namespace Engine
{
    using System;

    public static class PathUtilities
    {


        public static string RemoveTrailingFolderDividers(string s)
        {
            if (s == null)
                return s;

            // Trims backslashes first, then forward slashes. A mixed tail such as "a/\\" ends as
            // "a", but "a\\/" ends as "a\\" because the backslash is no longer at the end when the
            // first trim runs.
            return s.TrimEnd('\\').TrimEnd('/');
        }

        public static string MakeFolderDividersStandard(string s)
        {
            if (s == null)
                return s;

            return s.Replace('\\', '/');
        }

        public static string MakeFolderDividersStandardAndRemoveTrailing(string s)
        {
            if (s == null)
                return s;

            // All dividers become '/' before trimming, so every kind of trailing divider goes. For
            // example, "a\\b\\" becomes "a/b".
            return MakeFolderDividersStandard(s).TrimEnd('/');
        }

        public static string MakeFolderDividersStandardAndRemoveBeginningAndTrailing(string s)
        {
            if (s == null)
                return s;

            // Trims leading and trailing dividers, so "\\a\\b/" becomes "a/b".
            return MakeFolderDividersStandard(s).Trim('/');
        }

        /// <summary>
        /// Returns everything before the last divider after normalizing. For example, "a\\b\\c.txt"
        /// gives "a/b" and "a/b/" gives "a". With no divider, or a divider only at index 0 such as
        /// "/file", the normalized path is returned whole.
        /// </summary>
        public static string GetPathWithoutFilename(string path)
        {
            if ((path == null) || path.IsEmpty())
            {
                Log.Error("No path.");
                return null;
            }

            path = MakeFolderDividersStandardAndRemoveTrailing(path);
            // A path made only of dividers, such as "///", becomes empty after trimming and is
            // returned as "".
            if (path.IsEmpty())
                return path;

            int lastSlashPos = GetLastSlashPosition(path);
            if ((lastSlashPos <= 0) || (lastSlashPos >= (path.Length - 1)))
                return path;

            return path.Substring(0, lastSlashPos);
        }

        /// <summary>
        /// Takes the text after the last dot in the final path segment. For example, "a/b.tar.gz"
        /// gives "gz". A dot at index 0 or as the last character counts as no extension, so
        /// ".bashrc" and "file." give null.
        /// </summary>
        public static string GetExtensionFromFilename(string fileName, bool showErrorIfNone = true)
        {
            if ((fileName == null) || fileName.IsEmpty())
            {
                Log.Error("No fileName.");
                return null;
            }

            int lastSlashPos = GetLastSlashPosition(fileName);
            if (lastSlashPos < 0)
                lastSlashPos = 0;

            int lastDotPos = -1;
            int len = fileName.Length;
            
            if (len > lastSlashPos)
            {
                // The scan stops at the last divider, so a dot in a folder name is never taken.
                // For example, "dir.x/file" finds no dot and gives null. Setting i to -1 ends the
                // loop at the first dot found from the right.
                for (int i = len - 1; i >= lastSlashPos; i--)
                {
                    if (fileName[i] == '.')
                    {
                        lastDotPos = i;
                        i = -1;
                    }
                }
            }

            if ((lastDotPos <= 0) || (lastDotPos >= (len - 1)))
            {
                if (showErrorIfNone)
                    Log.Error("No extension found: " + fileName);
                return null;
            }

            return fileName.Substring(lastDotPos + 1);
        }

        /// <summary>
        /// Returns the text after the last divider, or the whole string when there is none. A
        /// trailing divider leaves no name, so it logs and returns "".
        /// </summary>
        public static string GetFilenameWithoutPath(string fileName)
        {
            if ((fileName == null) || fileName.IsEmpty())
            {
                Log.Error("No fileName.");
                return null;
            }

            int lastSlashPos = GetLastSlashPosition(fileName);
            if (lastSlashPos < 0)
                return fileName;

            if (lastSlashPos == fileName.Length - 1)
            {
                Log.Error("No fileName in: " + fileName);
                return "";
            }

            return fileName.Substring(lastSlashPos + 1);
        }

        /// <summary>
        /// Cuts at the last dot anywhere in the string, folders included. For example, "a/b.txt"
        /// gives "a/b". When there is no usable dot, canHaveNoExtension decides between returning
        /// the input unchanged and returning null.
        /// </summary>
        public static string GetFilenameWithoutExtensionWithPath(string fileName, bool canHaveNoExtension = false)
        {
            if ((fileName == null) || fileName.IsEmpty())
            {
                Log.Error("No fileName.");
                return null;
            }

            int lastDotPos = GetLastDotPosition(fileName);
            if ((lastDotPos <= 0) || (lastDotPos >= (fileName.Length - 1)))
            {
                if (canHaveNoExtension)
                    return fileName;
                else
                {
                    Log.Error("No extension in [ [" + fileName + " ]].");
                    return null;
                }
            }

            return fileName.Substring(0, lastDotPos);
        }

        public static string GetFilenameWithoutPathWithoutExtension(string fileName)
        {
            // A null from the inner call goes on to GetFilenameWithoutPath, which logs "No
            // fileName." and returns null.
            return GetFilenameWithoutPath(GetFilenameWithoutExtensionWithPath(fileName));
        }

        /// <summary>
        /// Unlike GetLastFolderInFolderPath, this treats a missing divider or a trailing divider as
        /// an error and returns null.
        /// </summary>
        public static string GetLastSubFolderInPath(string path)
        {
            if ((path == null) || path.IsEmpty())
            {
                Log.Error("No path.");
                return null;
            }

            int lastSlashPos = GetLastSlashPosition(path);
            if (lastSlashPos < 0)
            {
                Log.Error("No sub folder found.");
                return null;
            }

            if (lastSlashPos == (path.Length - 1))
            {
                Log.Error("No subfolder after last divider in: " + path);
                return null;
            }

            return path.Substring(lastSlashPos + 1);
        }

        public static string GetLastFolderInFolderPath(string path, bool showErrorIfEmpty = true)
        {
            if ((path == null) || path.IsEmpty())
            {
                if (showErrorIfEmpty)
                    Log.Error("No path.");
                return null;
            }

            int lastSlashPos = GetLastSlashPosition(path);
            if (lastSlashPos < 0)
                return path;
            // A trailing divider is dropped and the search repeats with logging off. For example,
            // "a/b/" gives "b", "a//" gives "a", and "/" recurses on "" and ends as "".
            if (lastSlashPos == (path.Length - 1))
                return GetLastFolderInFolderPath(path.Substring(0, path.Length - 1), false) ?? "";

            return path.Substring(lastSlashPos + 1);
        }

        /// <summary>
        /// Removes the last segment together with its divider. For example, "a/b/c" gives "a/b".
        /// "/c" would leave nothing, so it logs and returns null.
        /// </summary>
        public static string GetParentFolderInPath(string path)
        {
            if ((path == null) || path.IsEmpty())
            {
                Log.Error("No path.");
                return null;
            }

            string lastSubFolder = GetLastSubFolderInPath(path);
            if (lastSubFolder.IsEmpty())
                return null;

            if (!path.EndsWith("/" + lastSubFolder, StringComparison.OrdinalIgnoreCase) &&
                !path.EndsWith("\\" + lastSubFolder, StringComparison.OrdinalIgnoreCase))
            {
                Log.Error("Path problem: " + path + " (" + lastSubFolder + ")");
                return null;
            }

            // The extra 1 removes the divider in front of the last segment.
            path = path.Substring(0, path.Length - lastSubFolder.Length - 1);

            if (path.Length == 0)
            {
                Log.Error("No root in path: " + path);
                return null;
            }

            return path;
        }

        /// <summary>
        /// Returns the index of the last '/' or '\\', or -1. An empty or null path logs even when
        /// showErrorIfNotFound is false.
        /// </summary>
        private static int GetLastSlashPosition(string path, bool showErrorIfNotFound = false)
        {
            if ((path == null) || path.IsEmpty())
            {
                Log.Error("No path.");
                return -1;
            }

            for (int i = path.Length - 1; i >= 0; i--)
            {
                if ((path[i] == '/') || (path[i] == '\\'))
                    return i;
            }

            if (showErrorIfNotFound)
                Log.Error("No slash found in: " + path);
            return -1;
        }

        private static int GetLastDotPosition(string path, bool showErrorIfNotFound = false)
        {
            if ((path == null) || path.IsEmpty())
            {
                Log.Error("No path.");
                return -1;
            }

            for (int i = path.Length - 1; i >= 0; i--)
            {
                if (path[i] == '.')
                    return i;
            }

            if (showErrorIfNotFound)
                Log.Error("No dot found in: " + path);
            return -1;
        }

        /// <summary>
        /// Normalizes only the folder and leaves fileName as given. For example, "C:\\data\\" with
        /// "x.txt" gives "C:/data/x.txt".
        /// </summary>
        public static string Join(string folder, string fileName, bool checkIfFolderExists = false, bool checkIfFileExists = false)
        {
            if (folder.IsEmpty() || fileName.IsEmpty())
            {
                Log.ErrorBadParameters();
                return null;
            }

            string returnStr;
            
            // The folder check runs on the folder text as passed in, before its dividers are
            // normalized below.
            if (checkIfFolderExists && !File.DirectoryExists(folder, true))
                return null;
            
            folder = MakeFolderDividersStandardAndRemoveTrailing(folder);
            returnStr = folder + "/" + fileName;

            // The file check runs on the joined, normalized path, and a missing file gives null.
            if (checkIfFileExists && !File.Exists(returnStr, true))
                return null;
            
            return returnStr;
        }

    }
}

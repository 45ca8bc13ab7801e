/*
 * Lists the entries of a directory, either a file-system folder or a content path answered by the
 * Android asset listing, with an optional callback that picks which names are kept. A DirList
 * instance moves through three states: OpenDir stores a normalized path,
 * PrepareToGetFilenamesInDir takes a snapshot of the names, GetNextFilenameInDir walks that
 * snapshot, then CleanupAfterGettingFilenamesInDir and CloseDir step back down.
 * CountMatchedFilesInDir counts matches without starting a walk. The static helpers run that whole
 * sequence to return plain lists of names, or to log them recursively.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Views;
using Android.OS;
using Android.Runtime;
using Android.Media;
using Android.Util;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

using System.Timers;
using System.IO;

namespace Engine
{
    public class DirList
    {
        /// <summary>
        /// Returning true keeps the entry. fileNum is the number of entries accepted so far, not
        /// the entry's position in the listing, so it grows only on accepted names.
        /// </summary>
        public delegate bool DIR_LIST_NEW_NAME_MATCH_CB(int fileNum, string fileName, string path);

        string _path;
        List <string> _files;
        /// <summary>
        /// Index of the next snapshot entry to examine in GetNextFilenameInDir.
        /// </summary>
        int _filesTraverse;
        /// <summary>
        /// Count of entries accepted so far in the current walk, passed to the callback as fileNum.
        /// </summary>
        int _filesMatched;
        DIR_LIST_NEW_NAME_MATCH_CB _nameMatchCB;
        /// <summary>
        /// 0 means not opened, 1 means opened, and 2 means a filename walk is in progress. Most
        /// methods check it and log an error instead of acting in the wrong state.
        /// </summary>
        sbyte _setup;
        /// <summary>
        /// When false, ".." entries are skipped by both counting and walking.
        /// </summary>
        bool _includeParentDir;

        public DirList()
        {
            _path = null;
            _files = null;
            _filesTraverse = 0;
            _filesMatched = 0;
            _nameMatchCB = null;
            _includeParentDir = false;
            _setup = (sbyte)0;
        }

        ~DirList()
        {
        }

        public void IncludeParentDirectory(bool includeParentDir)
        {
            _includeParentDir = includeParentDir;
        }

        /// <summary>
        /// Any earlier state is dropped first, so a failed call leaves the instance unopened. With
        /// checkIfFolderExists false, a path that does not exist is still accepted and only fails
        /// later, when it is listed.
        /// </summary>
        public bool OpenDir(string path, DIR_LIST_NEW_NAME_MATCH_CB nameMatchCb = null, bool checkIfFolderExists = true)
        {
            _setup = 0;

            if (path == null || path.IsEmpty())
            {
                Log.Error("Invalid Path Passed In");
                return false;
            }

            if (checkIfFolderExists && !File.DirectoryExists(path))
            {
                Log.Error("Directory does not exist: " + path);
                return false;
            }

            _path = path;

            if (_path.Contains("\\"))
            {
                _path = _path.Replace('\\', '/');
            }

            // The length guard keeps a lone "/" root intact. For example "C:\Games\" becomes
            // "C:/Games/" and then "C:/Games".
            if (_path.Length > 1)
            {
                _path = _path.TrimEnd('\\').TrimEnd('/');
            }

            _nameMatchCB = nameMatchCb;

            _files = null;
            _filesTraverse = 0;
            _filesMatched = 0;

            _setup = (sbyte)1;
            return true;
        }

        /// <summary>
        /// Gathers the relative names into a new list: ".." when a parent exists, then subfolders,
        /// then files. It returns null on error after logging it, which callers treat as already
        /// reported.
        /// </summary>
        List<string> GetFilesInPath()
        {
            if (_path.IsEmpty())
            {
                Log.Error("No path.");
                return null;
            }

            // Content paths are listed through the asset helper. ".." is added for every content
            // path except "/".
            if (File.IsContent(_path))
            {
                List<string> _files2 = new System.Collections.Generic.List<string>();

                if (!_path.Equals("/"))
                {
                    _files2.Add("..");
                }

                string[] cf = Engine.Android.Assets.GetListOfFileAndFoldersInFolder(_path);

                if (cf != null)
                {
                    foreach (string f in cf)
                    {
                        _files2.Add(f);
                    }
                }

                return _files2;
            }
            
            try
            {
                string path = _path;

                // A bare drive such as "C:" had its slash trimmed by OpenDir, so the slash is
                // restored to list the drive root rather than a path relative to that drive.
                if (_path.Length == 2 && _path[1] == ':')
                {
                    path += "/";
                }

                string[] _dirs = System.IO.Directory.GetDirectories(path);
                if (_dirs == null)
                {
                    Log.Warning("No dirs returned.");
                    return new System.Collections.Generic.List<string>();
                }

                string[] _files = System.IO.Directory.GetFiles(path);
                if (_files == null)
                {
                    Log.Warning("No files returned.");
                    return new System.Collections.Generic.List<string>();
                }

                List<string> _files2 = new System.Collections.Generic.List<string>();

                if (StringExtensions.HasContent(path) &&
                    !path.Equals("\\") &&
                    !path.Equals("/"))
                {
                    // A drive root such as "C:/" (contains ':' and is at most 3 characters) gets
                    // no ".." entry, while "C:/Games" does.
                    if (!path.Contains(":") || path.Length > 3)
                    {
                        _files2.Add("..");
                    }
                }

                // Entries come back as full paths. The prefix is cut at this length and one
                // leftover separator is stripped, so "/data/x/a" under "/data/x" becomes "a".
                // Entries that do not start with the path are dropped.
                int plen = path.Length;

                foreach (string d in _dirs)
                {
                    if (d.StartsWith(path))
                    {
                        string d2 = d.Substring(plen);

                        if (d2.StartsWith("\\") || d2.StartsWith("/"))
                        {
                            d2 = d2.Substring(1);
                        }

                        // Names starting with "$" are hidden, as are empty remainders.
                        if (StringExtensions.HasContent(d2) && !d2.StartsWith("$"))
                        {
                            _files2.Add(d2);
                        }
                    }
                }

                foreach (string f in _files)
                {
                    if (f.StartsWith(path))
                    {
                        string relativeName = f.Substring(plen);

                        if (relativeName.StartsWith("\\") || relativeName.StartsWith("/"))
                        {
                            relativeName = relativeName.Substring(1);
                        }

                        // Files are also filtered: ".lnk" shortcuts and ".DS_Store" are hidden
                        // besides "$" names.
                        if (relativeName.HasContent() && !relativeName.EndsWith(".lnk") && !relativeName.Is(".DS_Store") && !relativeName.StartsWith("$"))
                        {
                            _files2.Add(relativeName);
                        }
                    }
                }

                return _files2;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Works only in state 1, so it cannot run during a walk. It lists the folder afresh each
        /// time rather than reusing the snapshot. With names "..", "a.txt", "b.png", "c.txt" and a
        /// ".txt" callback, ".." is skipped and the callback sees 0, 1, 1, returning 2.
        /// </summary>
        public int CountMatchedFilesInDir()
        {
            if (_setup == 0)
            {
                Log.Error("Directory not opened - call DirList::OpenDir() first.");
                return 0;
            }
            else if (_setup == 2)
            {
                Log.Error("Error - get filenames in progress");
                return 0;
            }

            List<string> files = GetFilesInPath();
            if (files == null)
            {
                // error already reported

                return 0;
            }

            int matched = 0;

            for (int fileNum = 0; fileNum < files.Count; fileNum++)
            {
                if (!files[fileNum].Is("..") || _includeParentDir)
                {
                    if (_nameMatchCB == null || _nameMatchCB(matched, files[fileNum], _path))
                    {
                        matched++;
                    }
                }
            }

            return matched;
        }

        public bool PrepareToGetFilenamesInDir()
        {
            if (_setup == 0 || _path == null)
            {
                Log.Error("Directory not opened - call DirList::OpenDir() first.");
                return false;
            }
            else if (_setup == 2)
            {
                Log.Error("Error - get filenames in progress");
                return false;
            }

            // The snapshot is fixed here, so later changes to the folder are not seen by
            // GetNextFilenameInDir until this is called again.
            _files = GetFilesInPath();
            if (_files == null)
            {
                // error already reported

                return false;
            }

            _filesTraverse = 0;
            _filesMatched = 0;

            _setup = (sbyte)2;
            return true;
        }

        /// <summary>
        /// Returns an empty string when called in the wrong state and null once the snapshot is
        /// exhausted. _filesTraverse is advanced before returning, so the next call resumes after
        /// the returned entry.
        /// </summary>
        public string GetNextFilenameInDir()
        {
            if (_setup != 2 || _path == null || _files == null)
            {
                Log.Error("Call DirList::PrepareToGetFilenamesInDir() first.");
                return "";
            }

            while (_filesTraverse < _files.Count)
            {
                if (!_files[_filesTraverse].Is("..") || _includeParentDir)
                {
                    if (_nameMatchCB == null || _nameMatchCB(_filesMatched, _files[_filesTraverse], _path))
                    {
                        _filesTraverse++;
                        _filesMatched++;

                        return _files[_filesTraverse - 1];
                    }
                }

                _filesTraverse++;
            }

            return null;    // no more filenames to return
        }

        /// <summary>
        /// Joins a name onto the normalized path. The root case avoids a double slash: "/" gives
        /// "/a", while "/data" gives "/data/a".
        /// </summary>
        public string GetFilenameWithPath(string filename)
        {
            if (_setup == 0 || _path == null)
            {
                Log.ErrorNotSetup();
                return "";
            }

            if (filename == null || filename.IsEmpty())
            {
                Log.Error("No filename");
                return "";
            }

            if (_path.Is("/"))
            {
                return _path + filename;
            }
            else
            {
                return _path + "/" + filename;
            }
        }

        public void CleanupAfterGettingFilenamesInDir()
        {
            if (_setup != 2 || _path == null)
            {
                Log.Error("Not getting files in dir");
                return;
            }

            // Returns to state 1, so the directory stays open for another count or walk.
            _setup = 1;
        }

        /// <summary>
        /// Resets from any state. _path is kept but is unusable until OpenDir is called again.
        /// </summary>
        public void CloseDir()
        {
            _setup = (sbyte)0;

            _files = null;
            _filesTraverse = 0;
            _filesMatched = 0;

            _nameMatchCB = null;
        }

        /// <summary>
        /// Returns null with a message when opening or reading fails, otherwise the list with
        /// errorString null. ".." never appears because a new instance leaves _includeParentDir
        /// false.
        /// </summary>
        public static List <string> GetListOfFilesInDirectory(string path, string[] fileExtensions, out string errorString)
        {
            DirList dl = new Engine.DirList();     // open directory and prepare to read filenames in directory

            bool dirOpened = false;

            if (fileExtensions == null || fileExtensions.Length == 0)
            {
                dirOpened = dl.OpenDir(path);
            }
            else
            {
                dirOpened = dl.OpenDir(path, (int num, string fileName, string filePath) =>
                {
                    if (fileName == null)
                    {
                        return false;
                    }

                    foreach (string fileExtension in fileExtensions)
                    {
                        // The dot is required and the match is on the name's end, so "png" matches
                        // "x.png" but not "xpng". Empty extensions are ignored. If every extension
                        // is empty, nothing matches.
                        if (StringExtensions.HasContent(fileExtension) && fileName.EndsWith("." + fileExtension))
                        {
                            return true;
                        }
                    }

                    return false;
                });
            }

            if (!dirOpened)
            {
                errorString = "The directory does not exist.";
                return null;
            }

            if (!dl.PrepareToGetFilenamesInDir())
            {
                errorString = "A problem occurred trying to access the directory.";
                // CloseDir is still called after a failed prepare so the instance is reset before
                // it is abandoned.
                dl.CloseDir();

                return null;
            }

            List<string> filenames = new List<string>();

            string filename;
            
            // GetNextFilenameInDir signals the end with null and a state error with an empty
            // string. The loop stops when HasContent rejects the result.
            while (StringExtensions.HasContent(filename = dl.GetNextFilenameInDir()))
            {
                filenames.Add(filename);
            }

            dl.CleanupAfterGettingFilenamesInDir();
            dl.CloseDir();

            errorString = null;
            return filenames;
        }

        public static List<string> GetListOfSubDirectoriesInDirectory(string path, out string errorString)
        {
            DirList dl = new Engine.DirList();     // open directory and prepare to read filenames in directory

            if (!dl.OpenDir(path))
            {
                errorString = "The directory does not exist.";
                return null;
            }

            if (!dl.PrepareToGetFilenamesInDir())
            {
                errorString = "A problem occurred trying to access the directory.";
                dl.CloseDir();

                return null;
            }

            List<string> filenames = new List<string>();

            string filename;

            while (StringExtensions.HasContent(filename = dl.GetNextFilenameInDir()))
            {
                // Each name is tested against the path as passed in, not the normalized one, and
                // only existing directories are kept.
                if (File.DirectoryExists(path + "/" + filename))
                {
                    filenames.Add(filename);
                }
            }

            dl.CleanupAfterGettingFilenamesInDir();
            dl.CloseDir();

            errorString = null;
            return filenames;
        }

        /// <summary>
        /// Logs names under an optional header of path and extensions, framed by separator lines
        /// when addSeperators is set. With recurseDirs, it descends into listed names that are
        /// directories.
        /// </summary>
        public static void OutputListOfFilesInDirectory(string path, string[] fileExtensions, bool recurseDirs = false, string prefix = null, bool outputPath = false, bool addSeperators = false)
        {
            string sep = null;

            if (addSeperators)
            {
                // The separator is the prefix followed by 60 dashes, so nested levels get indented
                // separators too.
                sep = prefix;
                for (int i = 0; i < 60; i++)
                {
                    sep += "-";
                }
            }

            if (outputPath)
            {
                if (addSeperators)
                {
                    Log.InfoShort(sep);
                }

                Log.InfoShort(prefix + "Path: " + path);

                if (fileExtensions != null)
                {
                    foreach (string fileExtension in fileExtensions)
                    {
                        if (StringExtensions.HasContent(fileExtension))
                        {
                            Log.InfoShort(prefix + "Extension: " + fileExtension);
                        }
                    }
                }

                if (addSeperators)
                {
                    Log.InfoShort(sep);
                }
            }
            else if (addSeperators)
            {
                Log.InfoShort(sep);
            }

            string errorString;

            List <string> filenames = GetListOfFilesInDirectory(path, fileExtensions, out errorString);

            // A listing error is logged and filenames is null, so nothing else is printed for this
            // level besides separators.
            if (StringExtensions.HasContent(errorString))
            {
                Log.InfoShort(prefix + "Error: " + errorString);
            }

            if (filenames != null)
            {
                foreach (string fileName in filenames)
                {
                    Log.InfoShort(prefix + fileName);

                    // Recursion only reaches subfolders that passed the extension filter, because
                    // it walks the filtered list. A folder without a matching extension is never
                    // visited.
                    if (recurseDirs)
                    {
                        string fullPath = (path + "/" + fileName);

                        if (File.DirectoryExists(fullPath))
                        {
                            // Each level prepends "--> " to the prefix, so depth two prints "-->
                            // --> name".
                            OutputListOfFilesInDirectory(fullPath, fileExtensions, true, "--> " + prefix, outputPath, addSeperators);
                        }
                    }
                }
            }

            if (addSeperators)
            {
                Log.InfoShort(sep);
            }
        }
    }
}

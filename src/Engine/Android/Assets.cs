/*
 * Holds one process-wide Android AssetManager and offers read-only helpers over it.
 * SetAssetManager must run before any other member; until then each helper logs a not-set-up error
 * and returns null or false. The helpers catch every exception, log it and return that same null
 * or false, so callers cannot tell a failure from a missing or empty asset.
 */
using Android.Content.Res;
using Java.IO;
using System;
using System.Collections.Generic;
using System.IO;

namespace Engine.Android
{
    public static class Assets
    {
        /// <summary>
        /// Shared by all helpers; stays null until SetAssetManager is called, and a later call
        /// replaces it.
        /// </summary>
        private static AssetManager _assetManager;

        public static void SetAssetManager(AssetManager assetManager)
        {
            _assetManager = assetManager;
        }

        public static AssetManager GetAssetManager()
        {
            if (_assetManager == null)
            {
                Log.ErrorNotSetup();
                return null;
            }

            return _assetManager;
        }

        public static Boolean DoesFolderWithFilesExist(String path)
        {
            if (_assetManager == null)
            {
                Log.ErrorNotSetup();
                return false;
            }

            try
            {
                var list = _assetManager.List(path);

                // A null listing and a zero-length listing both count as no folder, so a folder
                // holding nothing gives false just like a failed lookup.
                if (list == null || list.Length == 0)
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return false;
            }
        }

        public static String[] GetListOfFileAndFoldersInFolder(String path)
        {
            if (_assetManager == null)
            {
                Log.ErrorNotSetup();
                return null;
            }

            try
            {
                var list = _assetManager.List(path);
                return list;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }

        public static Boolean DoesFileExist(String fileName, Boolean showErrorIfDoesNotExist = false)
        {
            if (_assetManager == null)
            {
                Log.ErrorNotSetup();
                return false;
            }

            try
            {
                // The stream is opened only to prove the asset can be opened and is disposed at
                // once; nothing is read from it.
                using (var stream = _assetManager.Open(fileName))
                {
                    return true;
                }
            }
            catch (Java.IO.FileNotFoundException)
            {
                // A missing asset is logged only on request, while any other exception is always
                // logged.
                if (showErrorIfDoesNotExist)
                {
                    Log.Error("Asset file does not exist: " + fileName);
                }
                return false;
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return false;
            }
        }

        public static List<String> ReadAllLinesFromFile(String fileName)
        {
            if (_assetManager == null)
            {
                Log.ErrorNotSetup();
                return null;
            }

            // Any read error returns null rather than the lines gathered so far; an empty asset
            // gives an empty list, not null.
            try
            {
                using (Stream stream = _assetManager.Open(fileName))
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        List<String> lines = new List<String>();

                        String line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            lines.Add(line);
                        }

                        return lines;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Exception(e);
                return null;
            }
        }
    }
}

/*
 * Resolves per-user special folders through Environment.GetFolderPath, standardises their dividers
 * and drops any trailing divider. It then builds sub-folder paths beneath them with "/" joins and
 * can create those folders. Each base getter returns null on failure, and the sub-folder helpers
 * test their inputs with IsEmpty before joining or creating anything. The sub-folder getters call
 * the base getters with the default showErrors of true.
 */
using System;
using System.IO;
using Environment = System.Environment;
using Microsoft.Xna.Framework;

namespace Engine
{
public static class SystemFolders
{
public static string GetDesktopDirectory(bool showErrors = true)
{
// The access check comes first and logs even when showErrors is false; that flag only quiets the
// empty-path message.
if(!Platform.CanAccessDesktopFolder())
	{
	Log.ErrorNoAccess();
	return null;
	}
string path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
if(path.IsEmpty())
	{
	if(showErrors)
		{
		Log.Error("Could not get the desktop directory.");
		}
	return null;
	}
return PathUtilities.MakeFolderDividersStandardAndRemoveTrailing(path);
}

public static string GetDesktopSubDirectory(string subDirName, bool createIfDoesNotExist = false)
{
return GetSubDirectory(GetDesktopDirectory(), subDirName, createIfDoesNotExist);
}



public static string GetDocumentsDirectory(bool showErrors = true)
{
if(!Platform.CanAccessDocumentsFolder())
	{
	Log.ErrorNoAccess();
	return null;
	}
// Under .NET, SpecialFolder.Personal is the documents folder on Windows and the home folder on
// Unix-like systems.
string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
if(path.IsEmpty())
	{
	if(showErrors)
		{
		Log.Error("Could not get the documents directory.");
		}
	return null;
	}
return PathUtilities.MakeFolderDividersStandardAndRemoveTrailing(path);
}

public static string GetDocumentsSubDirectory(string subDirName, bool createIfDoesNotExist = false)
{
return GetSubDirectory(GetDocumentsDirectory(), subDirName, createIfDoesNotExist);
}

public static string GetDocumentsSubSubDirectory(string subDirName, string subSubDirName, bool createIfDoesNotExist = false)
{
return GetSubSubDirectory(GetDocumentsDirectory(), subDirName, subSubDirName, createIfDoesNotExist);
}





public static string GetDownloadsDirectory(bool showErrors = true)
{
if(!Platform.CanAccessDownloadsFolder())
	{
	Log.ErrorNoAccess();
	return null;
	}

Log.Error("Check here.");
string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
// The folder is built from the Personal path rather than from a Downloads special folder. That
// path must contain exactly two slashes, as in "/home/me", which gives "/home/me/Downloads"; any
// other count is logged and null is returned.
if(path == null || path.CountOccurrencesOfString("/") != 2)
	{
	Log.Error("Could not get users home folder.");
	if(path != null)
		{
		Log.Error("Got: " + path);
		}
	return null;
	}
path += "/Downloads";
if(path.IsEmpty())
	{
	if(showErrors)
		{
		Log.Error("Could not get the downloads directory.");
		}
	return null;
	}

// The folder is never created here; if it is missing, null comes back, logged only when showErrors
// is true.
if(!File.DirectoryExists(path, false))
	{
	if(showErrors)
		{
		Log.Error("Downloads folder not accessible.");
		}
	return null;
	}
return PathUtilities.MakeFolderDividersStandardAndRemoveTrailing(path);
}

public static string GetDownloadsSubDirectory(string subDirName, bool createIfDoesNotExist = false)
{
return GetSubDirectory(GetDownloadsDirectory(), subDirName, createIfDoesNotExist);
}



public static string GetUserApplicationDataDirectory(bool showErrors = true)
{
string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
if(path.IsEmpty())
	{
	if(showErrors)
		{
		Log.Error("Could not get the user application data directory.");
		}
	return null;
	}
return PathUtilities.MakeFolderDividersStandardAndRemoveTrailing(path);
}

public static string GetUserApplicationDataSubDirectory(string subDirName, bool createIfDoesNotExist = false)
{
return GetSubDirectory(GetUserApplicationDataDirectory(), subDirName, createIfDoesNotExist);
}

public static string GetUserApplicationDataSubSubDirectory(string subDirName, string subSubDirName, bool createIfDoesNotExist = false)
{
return GetSubSubDirectory(GetUserApplicationDataDirectory(), subDirName, subSubDirName, createIfDoesNotExist);
}



public static string GetUserPhotosDirectory(bool showErrors = true)
{
string path = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
if(path.IsEmpty())
	{
	if(showErrors)
		{
		Log.Error("Could not get the photos directory.");
		}
	return null;
	}
return PathUtilities.MakeFolderDividersStandardAndRemoveTrailing(path);
}




public static string GetTelriLiaCommonFolder(bool createIfDoesNotExist = false)
{
// Two fixed folder names below the application data folder, created one level at a time when
// asked.
string folder = SystemFolders.GetUserApplicationDataSubSubDirectory("TelriLia",
 "Common", createIfDoesNotExist);
if(folder.IsEmpty())
	{
	Log.Error("Could not create/get directory");
	return null;
	}
return folder;
}


public static string GetTelriLiaCommonSubFolder(string subDirName, bool createIfDoesNotExist = false)
{
// The common folder is fetched with its default of no creation, so createIfDoesNotExist here
// applies only to the last level.
return GetSubDirectory(GetTelriLiaCommonFolder(), subDirName, createIfDoesNotExist);
}






static string GetSubDirectory(string path, string subDirName, bool createIfDoesNotExist = false)
{
if(path.IsEmpty() || subDirName.IsEmpty())
	{
	Log.ErrorBadParameters();
	return null;
	}
// Joins with "/" on every platform: a base of "/home/me/.config" and "Saves" gives
// "/home/me/.config/Saves".
string fullPath = path + "/" + subDirName;
// Without creation, the path comes back unchecked for existence; with creation, a folder that
// already exists is left as it is.
if(createIfDoesNotExist)
	{
	if(!File.DirectoryExists(fullPath, false))
		{
		if(!File.CreateDirectory(fullPath, true))
			{
			Log.Error("Could not create directory:" + fullPath);
			return null;
			}
		}
	}
return fullPath;
}



static string GetSubSubDirectory(string path, string subDirName, string subSubDirName,
 bool createIfDoesNotExist = false)
{
if(path.IsEmpty() || subDirName.IsEmpty() || subSubDirName.IsEmpty())
	{
	Log.ErrorBadParameters();
	return null;
	}
// The first level is built, and created if asked, before the second is joined; an empty result
// there returns null before the second level is tried.
string subFullPath = GetSubDirectory(path, subDirName, createIfDoesNotExist);
if(subFullPath.IsEmpty())
	{
	return null;
	}
return GetSubDirectory(subFullPath, subSubDirName, createIfDoesNotExist);
}
} // End of class.
} // End of namespace.

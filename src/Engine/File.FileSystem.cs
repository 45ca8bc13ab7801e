/*
 * Static file and directory helpers that sort each path into content (a bundled asset) or a normal
 * path with IsContent, then route the request to the Android asset helpers or to System.IO.
 * Operations that change the disk reject content paths, or content destinations in the copy
 * methods. Most helpers catch exceptions, log them through Log and return false or null instead of
 * throwing. Create, copy and move check the disk again afterwards, so they report success only
 * when the result can be seen. Overloads that take a container name ignore it and forward to the
 * local version.
 */
using System;
using System.IO;
using System.Linq;

namespace Engine
{
	public partial class File
	{
		#region Static methods
		#region Directories
		/// <summary>
		/// Creates a directory (and all needed subdirectories).
		/// </summary>
		/// <param name="fileName">The directory to create.</param>
		/// <param name="showErrorIfCannotCreateDir">Show an error if create fails.</param>
		/// <returns>True on success.</returns>
		public static bool CreateDirectory( string fileName, bool showErrorIfCannotCreateDir = true )
		{
			// Empty names are refused here, before IsContent would log a bad-parameter error of
			// its own.
			if( String.IsNullOrEmpty( fileName ) )
			{
				Log.Error( "No fileName specified" );
				return false;
			}

			// Content lives in the read-only asset bundle, so directories can be created only on
			// normal paths.
			if( IsContent( fileName ) )
			{
				Log.Error( Log.StandardError.NotSupported );
				return false;
			}

			try
			{
				// Directory.CreateDirectory builds every missing parent, so "a/b/c" succeeds when
				// only "a" exists, and it does not fail when the directory is already there.
				var di = System.IO.Directory.CreateDirectory( fileName );
				if( di == null )
				{
					Log.Error( "No DI." );
					return false;
				}
			}
			catch( Exception exc )
			{
				// The flag only controls logging; the method returns false either way.
				if( showErrorIfCannotCreateDir )
				{
					Log.Exception( exc );
				}
				return false;
			}

			// Success is confirmed by checking the path again rather than by trusting the call.
			if( !DirectoryExists( fileName ) )
			{
				if( showErrorIfCannotCreateDir )
				{
					Log.Error( "Directory was not created : " + fileName );
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns the size of a file.
		/// </summary>
		/// <param name="fileName">File to get size from</param>
		/// <param name="showErrorIfCannotGetSize">Write error message if call fails.</param>
		/// <returns>Size of the file (bytes) or null if fails.</returns>
		public static long? GetFileSize( string fileName, bool showErrorIfCannotGetSize = true )
		{
			if( String.IsNullOrEmpty( fileName ) )
			{
				Log.Error( "No fileName specified" );
				return null;
			}

			// size stays null on every failure path, so a failure is reported as null and never
			// thrown.
			long? size = null;
			try
			{
				// Assets have no FileInfo, so a size is available only for normal files.
				if( IsContent( fileName ) )
				{
					if( showErrorIfCannotGetSize )
					{
						Log.Error( "Not supported for assets." );
					}
					return null;
				}

				System.IO.FileInfo fi = new System.IO.FileInfo( fileName );
				size = fi.Length;
			}
			catch( NotSupportedException )
			{
				// Only this exception type follows the flag; any other exception below is logged
				// regardless.
				if( showErrorIfCannotGetSize )
				{
					Log.Error( "Getting the file size is not supported." );
				}
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
			}

			return size;
		}

		public static DateTime? GetLastModifiedTime( string fileName )
		{
			if( String.IsNullOrEmpty( fileName ) )
			{
				Log.Error( "No fileName specified" );
				return null;
			}

			DateTime? time = null;
			try
			{
				// Any exception leaves time null, which is what the caller gets back.
				time = System.IO.File.GetLastWriteTime( fileName );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
			}

			return time;
		}
		#endregion

		#region Deletion
		public static bool Delete( string fileName, bool showErrorIfCannotDelete = true )
		{
			if( String.IsNullOrEmpty( fileName ) )
			{
				Log.Error( "No fileName specified" );
				return false;
			}
			// Deleting from the asset bundle is refused.
			if( IsContent( fileName ) )
			{
				Log.Error( "Not supported for content." );
				return false;
			}

			bool success = true;
			try
			{
				// System.IO.File.Delete does not throw for a missing file, so a name that never
				// existed can still return true.
				System.IO.File.Delete( fileName );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				success = false;
			}
			return success;
		}

		public static bool Delete( string cloudContainerName, string fileName, bool showErrorIfCannotDelete = true )
		{
			// The container name is ignored, and deletion always targets the local path.
			return Delete( fileName, showErrorIfCannotDelete );
		}

		public static bool DeleteFilesWithPrefix( string cloudContainerName, string fileNamePrefix, bool showErrorIfCannotDelete = true )
		{
			Log.ErrorNotImplemented();
			return false;
		}

		public static bool DeleteIfExists( string fileName, bool showErrorIfCannotDelete = true )
		{
			// An already missing file counts as success, so calling this twice returns true both
			// times.
			if( !Exists( fileName ) )
			{
				return true;
			}
			return Delete( fileName, showErrorIfCannotDelete );
		}

		public static bool DeleteIfExists( string cloudContainerName, string fileName,
			bool showErrorIfCannotDelete = true )
		{
			// Both the existence check and the delete go through the container overloads, which
			// forward to the local ones.
			if( !Exists( cloudContainerName, fileName ) )
			{
				return true;
			}
			return Delete( cloudContainerName, fileName, showErrorIfCannotDelete );
		}

		public static bool DeleteDirectory( string dirName )
		{
			if( String.IsNullOrEmpty( dirName ) )
			{
				Log.Error( "No name specified" );
				return false;
			}
			if( IsContent( dirName ) )
			{
				Log.Error( "Not supported for content." );
				return false;
			}

			bool success = true;
			try
			{
				// Directory.Delete without the recursive flag throws for a non-empty directory;
				// that exception is logged and reported as false.
				System.IO.Directory.Delete( dirName );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				success = false;
			}
			return success;
		}
		#endregion

		#region Files, directories as entities, dates
		/// <summary>
		/// Explicitly determine whether a file is a content file (a bundled file) or a normal file.
		/// Checks whether the file name is prepended with a Content file tag or not.
		/// </summary>
		/// <param name="fileName">File name to check.</param>
		/// <returns>True if a Content file, false if a normal file.</returns>
		public static bool IsContent( string fileName ) //static also needed so that can call some static methods to decipher what kind of file it is without worrying about actualnames.
		{
			// Empty names log a bad-parameter error and count as normal files.
			if( fileName.IsEmpty() )
			{
				Log.ErrorBadParameters();
				return false;
			}

			// A second character of ':' marks a drive-letter path such as "C:/data", which is
			// never content.
			if( fileName.Length >= 2 && fileName[ 1 ] == ':' ) //not tested on Windows.
			{
				return false;
			}

			// A leading path divider marks an absolute path, such as "/sdcard/x.txt", which is a
			// normal file.
			if( fileName.Length >= 1 && fileName[ 0 ].IsPathDivider() )
			{
				return false;
			}

			if( fileName.StartsWith( Platform.AssetsFolderName + "/" ) )
			{
				return true;
			}

			// Any other relative name, such as "save.json", is also classed as content, after an
			// error is logged.
			Log.Error( "Content file does not start with 'Content/' or '" + Platform.AssetsFolderName + "'." );
			return true;
		}

		/// <summary>
		/// Gets the actual name for a content file.
		/// 
		/// In Content/ -folder: Content/FontsFolder/TestFileNames/file_ä.txt
		/// If opened with ContentLoader ("normal call"): FontsFolder/TestFileNames/file_ä.txt (ROOT: FontsFolder)
		/// If opened with ContentManager (load call): FontsFolder/TestFileNames/file_ä.txt (ROOT: Content/)
		/// </summary>
		/// <param name="fileName">File name to get actual name of</param>
		/// <param name="forContentManagerLoad">If the string is passed to ContentManager.Load, true; all other cases false.</param>
		/// <returns>Actual name of the file.</returns>
		public static string GetContentActualName( string fileName, bool forContentManagerLoad )
		{
			if( fileName.IsEmpty() )
			{
				Log.ErrorBadParameters();
				return fileName;
			}

			// Only the two bundle prefixes are accepted; any other name comes back unchanged after
			// an error is logged.
			if( !fileName.StartsWith( "Content/" ) &&
				!fileName.StartsWith( Platform.AssetsFolderName + "/" ) )
			{
				Log.Error( "File does not start with 'Content/' or '" + Platform.AssetsFolderName + "/': " + fileName );
				return fileName;
			}

			string ret;
			// For ContentManager.Load the prefix and a trailing ".xnb" are removed:
			// "Content/Texts/knight.xnb" loses 8 characters and becomes "Texts/knight.xnb", then
			// loses 4 and becomes "Texts/knight". The test on a first letter 'C' chooses which
			// prefix length to remove.
			if( forContentManagerLoad )
			{
				//Content Manager.Load will automatically add Content Manager.RootDirectory to the beginning of asset name.
				//Open("Knightx.xnb"); - Load("Knightx");
				//If asset was in "Content/Texts/FontsFolder/knight.txt", then name would be "Texts/FontsFolder/knight.
				if( fileName[ 0 ] == 'C' )
				{
					//Remove 8 letters from beginning (Content/).
					ret = fileName.Substring( 8 );
				}
				else
				{
					//Remove 7 letters from beginning.
					ret = fileName.Substring( 7 );
				}

				//Remove extension.
				if( ret.EndsWith( ".xnb", StringComparison.OrdinalIgnoreCase ) )
				{
					ret = ret.Substring( 0, ret.Length - 4 );
				}
			}
			else
			{
				// All other callers get the full prefixed name back, which is the form passed to
				// the asset manager.
				return fileName;
			}

			return ret;
		}

		public static bool Exists( string fileName, bool showErrorIfDoesNotExist = false )
		{
			if( String.IsNullOrEmpty( fileName ) )
			{
				Log.Error( "No fileName specified" );
				return false;
			}

			if( IsContent( fileName ) )
			{
				try
				{
					// Opening and at once disposing the asset stream is the existence test; any
					// exception from the open counts as not found.
					using( Android.Assets.GetAssetManager().Open( GetContentActualName( fileName, false ) ) )
					{
						return true;
					}
				}
				catch( Exception exc )
				{
					if( showErrorIfDoesNotExist )
					{
						Log.Exception( exc );
					}
					return false;
				}
			}

			// For normal paths, System.IO.File.Exists returns false for a directory, so only files
			// pass.
			if( !System.IO.File.Exists( fileName ) )
			{
				if( showErrorIfDoesNotExist )
				{
					Log.Error( "File does not exist: " + fileName );
				}
				return false;
			}

			return true;
		}

		public static bool Exists( string cloudContainerName, string fileOrBlobName, bool showErrorIfDoesNotExist = false )
		{
			// The container name is ignored.
			return Exists( fileOrBlobName, showErrorIfDoesNotExist );
		}

		public static bool DirectoryExists( string path, bool showErrorIfDoesNotExist = false )
		{
			if( String.IsNullOrEmpty( path ) )
			{
				Log.Error( "No path specified" );
				return false;
			}

			if( IsContent( path ) )
			{
				// Content directories are looked up through the asset helper rather than the file
				// system.
				if( !Android.Assets.DoesFolderWithFilesExist( path ) )
				{
					if( showErrorIfDoesNotExist )
					{
						Log.Error( "Content directory does not exist: " + path );
					}
					return false;
				}

				return true;
			}

			if( !System.IO.Directory.Exists( path ) )
			{
				if( showErrorIfDoesNotExist )
				{
					Log.Error( "Directory does not exist: " + path );
				}
				return false;
			}

			return true;
		}
        #endregion

        #region Moving etc
        public static bool CopyFile( string existingFile, string newFile, bool failIfExists )
		{
			// Only the destination is checked with IsContent below, so the source may be a content
			// name.
			if( !Exists( existingFile ) )
			{
				Log.Error( "File does not exist:" + existingFile );
				return false;
			}
			if( failIfExists && Exists( newFile ) )
			{
				Log.Error( "File already exists:" + newFile );
				return false;
			}
			if( IsContent( newFile ) )
			{
				Log.Error( "Not supported for content files." );
				return false;
			}

			try
			{
				// The overwrite argument is the inverse of failIfExists, so passing false replaces
				// an existing target.
				System.IO.File.Copy( existingFile, newFile, !failIfExists );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return false;
			}

			// The target is checked again so that success is reported only when the copy can be
			// seen.
			if( !Exists( newFile ) )
			{
				Log.Error( "File was not copied: " + existingFile + " to " + newFile );
				return false;
			}
			return true;
		}

		public static bool CopyFileToFolder( string existingFile, string destFolder, bool failIfExists )
		{
			if( !Exists( existingFile ) )
			{
				Log.Error( "File does not exist:" + existingFile );
				return false;
			}

			// The destination is the source name without its path, joined to destFolder with a
			// forward slash.
			string newFile = destFolder + "/" + PathUtilities.GetFilenameWithoutPath( existingFile );
			if( failIfExists && Exists( newFile ) )
			{
				Log.Error( "File already exists:" + newFile );
				return false;
			}
			if( IsContent( newFile ) )
			{
				Log.Error( "Not supported for content files." );
				return false;
			}

			bool success = true;
			try
			{
				System.IO.File.Copy( existingFile, newFile, !failIfExists );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				success = false;
			}
			if( !success )
			{
				return false;
			}

			if( !Exists( newFile ) )
			{
				Log.Error( "File was not copied: " + existingFile + " to " + newFile );
				return false;
			}
			return true;
		}

		public static bool MoveFile( string existingFile, string newFile )
		{
			if( !Exists( existingFile ) )
			{
				Log.Error( "File does not exist:" + existingFile );
				return false;
			}
			// Unlike the copy methods, an existing target always blocks the move.
			if( Exists( newFile ) )
			{
				Log.Error( "New file exists:" + newFile );
				return false;
			}
			if( IsContent( existingFile ) || IsContent( newFile ) )
			{
				Log.Error( "Not supported for content files." );
				return false;
			}

			try
			{
				System.IO.File.Move( existingFile, newFile );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return false;
			}

			// Both ends are verified: the target must now exist and the source must be gone.
			if( !Exists( newFile ) )
			{
				Log.Error( "File was not moved: " + existingFile + " to " + newFile );
				return false;
			}
			if( Exists( existingFile ) )
			{
				Log.Error( "Existing file still exists: " + existingFile + " to " + newFile );
				return false;
			}
			return true;
		}

		public static bool MoveDirectory( string existingDir, string newDir )
		{
			if( !DirectoryExists( existingDir ) )
			{
				Log.Error( "Directory does not exist:" + existingDir );
				return false;
			}
			if( DirectoryExists( newDir ) )
			{
				Log.Error( "New directory exists:" + newDir );
				return false;
			}
			if( IsContent( existingDir ) || IsContent( newDir ) )
			{
				Log.Error( "Not supported for content directories." );
				return false;
			}

			try
			{
				System.IO.Directory.Move( existingDir, newDir );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return false;
			}

			if( !DirectoryExists( newDir ) )
			{
				Log.Error( "Directory was not moved: " + existingDir + " to " + newDir );
				return false;
			}
			// A source directory that is still present after the move makes the result false.
			if( DirectoryExists( existingDir ) )
			{
				Log.Error( "Existing directory still exists: " + existingDir + " to " + newDir );
				return false;
			}
			return true;
		}

		/// <summary>
		/// Renames a directory.
		/// </summary>
		/// <param name="existingDir">Old name.</param>
		/// <param name="newDir">New name.</param>
		/// <returns>True on success.</returns>
		public static bool RenameDirectory( string existingDir, string newDir )
		{
			if( String.IsNullOrEmpty( existingDir ) || String.IsNullOrEmpty( newDir ) )
			{
				Log.Error( "Invalid parameters" );
				return false;
			}

			// The target is checked first, so when both names exist the "exists" error is the one
			// logged.
			if( DirectoryExists( newDir ) )
			{
				Log.Error( "Directory" + newDir + " exists" );
				return false;
			}
			if( !DirectoryExists( existingDir ) )
			{
				Log.Error( "Directory " + existingDir + " does not exist" );
				return false;
			}

			if( IsContent( existingDir ) || IsContent( newDir ) )
			{
				Log.Error( "Not supported for content." );
				return false;
			}

			try
			{
				// Renaming uses Directory.Move, the same call that MoveDirectory uses.
				System.IO.Directory.Move( existingDir, newDir );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return false;
			}

			if( !DirectoryExists( newDir ) )
			{
				Log.Error( "Directory was not renamed: " + existingDir + " to " + newDir );
			}
			// A source directory that is still there turns the result into false.
			if( DirectoryExists( existingDir ) )
			{
				Log.Error( "Existing directory still exists:  " + existingDir + " to " + newDir );
				return false;
			}
			return true;
		}

		public static bool MoveToTrash( string fileName )
		{
			if( String.IsNullOrEmpty( fileName ) )
			{
				Log.Error( "No fileName" );
				return false;
			}
			if( !Exists( fileName ) )
			{
				Log.Error( "File does not exist" );
				return false;
			}
			if( IsContent( fileName ) )
			{
				Log.Error( "Not supported for content." );
				return false;
			}

			Log.ErrorNotImplemented();
			return false;
		}
		#endregion

		#region Filename stuff
		/// <summary>
		/// Get the file name, but without the extension.
		/// </summary>
		/// <param name="fileName">Which file name with extension.</param>
		/// <returns>File name without extension.</returns>
		public static string GetFilenameWithoutExtension( string fileName )
		{
			if( fileName == null )
			{
				Log.ErrorBadParameters();
				return null;
			}

			if( fileName.Length <= 0 )
			{
				Log.Error( "Empty file name." );
				return fileName;
			}

			// IndexOf finds the first dot, so "archive.tar.gz" becomes "archive" and "a.b/c.txt"
			// becomes "a".
			int pos = fileName.IndexOf( "." );
			if( pos < 0 )
			{
				Log.Error( "No extension in file name." );
				return fileName;
			}
			else if( pos == 0 )
			{
				// A leading dot, as in ".config", leaves nothing before it, so an empty string is
				// returned.
				Log.Error( "File name starts with a dot." );
				return "";
			}

			return fileName.Substring( 0, pos );
		}
        #endregion
        #endregion
    }
}

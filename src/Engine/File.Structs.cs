/*
 * Loads one struct from a file whose byte length equals the struct's marshaled size. It opens a
 * File instance, reads the raw bytes into the struct and closes the file on every path after the
 * open succeeds. The second overload hands a ReadStructDelegate through to ByteArrays to fill the
 * struct in place of the default byte conversion.
 */
using System;
using System.IO;
using System.Linq;
namespace Engine
{
    public partial class File
    {
		#region Read/write struct arrays
		public static bool ReadStructFromFile<T>( string fileName, ref T toWhere ) where T : struct
		{
			if( String.IsNullOrEmpty( fileName ) )
			{
				Log.Error( "No fileName specified" );
				return false;
			}

			var size = Utilities.GetStructureSize( toWhere );
			if( !size.HasValue )
			{
				return false;
			}

			// GetFileSize returns null for content names, so only normal files can be read here;
			// it logs its own errors.
			var fileSize = GetFileSize( fileName );
			if( !fileSize.HasValue )
			{
				return false;
			}
			// An exact match is required: a 16-byte struct against a 20-byte file logs "File size
			// is 20 not 16" and reads nothing.
			if( size != fileSize.Value )
			{
				Log.Error( "File size is " + fileSize.Value + " not " + size.Value );
				return false;
			}

			File file = new File();
			if( !file.OpenForReading( fileName ) )
			{
				Log.Error( "Could not open file: " + fileName );
				return false;
			}
			if( !file.ReadStructFromBytes( ref toWhere ) )
			{
				Log.Error( "Could not read from file : " + fileName );
				// The file is closed on failure too, so the stream is not left open until
				// finalization.
				file.Close();
				return false;
			}
			file.Close();
			return true;
		}

		public static bool ReadStructFromFile<T>( string fileName, ref T toWhere, ByteArrays.ReadStructDelegate<T> cb ) where T : struct
		{
			if( String.IsNullOrEmpty( fileName ) )
			{
				Log.Error( "No fileName specified" );
				return false;
			}

			var size = Utilities.GetStructureSize( toWhere );
			if( !size.HasValue )
			{
				return false;
			}

			var fileSize = GetFileSize( fileName );
			if( !fileSize.HasValue )
			{
				return false;
			}
			// The same exact-size rule applies when a callback does the conversion.
			if( size != fileSize.Value )
			{
				Log.Error( "File size is " + fileSize.Value + " not " + size.Value );
				return false;
			}

			File file = new File();
			if( !file.OpenForReading( fileName ) )
			{
				Log.Error( "Could not open file: " + fileName );
				return false;
			}

			if( !file.ReadStructFromBytes( ref toWhere, cb ) )
			{
				Log.Error( "Could not read from file : " + fileName );
				file.Close();
				return false;
			}

			file.Close();
			return true;
		}
		#endregion
	}
}

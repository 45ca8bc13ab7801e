/*
 * Reads and writes objects as JSON files with Newtonsoft.Json. Writing goes through JsonConvertEx,
 * which produces tab-indented text with the newline style set by
 * UseWindowsEndOfLineCharactersWhenWritingLines; reading loads the text with ReadAllText and
 * deserializes it with JsonConvert. Failures are logged and become false or default(T), and the
 * container-name overloads ignore the container and use the local file.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;

namespace Engine
{
	public partial class File
	{
		#region Read/write to/from Json
		public static class JsonConvertEx
		{
			public static string SerializeObject<T>( T value )
			{
				var sb = new StringBuilder( 256 );
				// The invariant culture keeps number formatting independent of the device locale.
				StringWriter sw = new StringWriter( sb, System.Globalization.CultureInfo.InvariantCulture );
				if( File.UseWindowsEndOfLineCharactersWhenWritingLines )
				{
					sw.NewLine = "\r\n";
				}
				else
				{
					sw.NewLine = "\n";
				}

				Newtonsoft.Json.JsonSerializer serializer = Newtonsoft.Json.JsonSerializer.CreateDefault();
				using( Newtonsoft.Json.JsonTextWriter jsonWriter = new Newtonsoft.Json.JsonTextWriter( sw ) )
				{
					jsonWriter.Formatting = Newtonsoft.Json.Formatting.Indented;
					jsonWriter.IndentChar = '\t';
					jsonWriter.Indentation = 1;

					// Passing typeof(T) serializes against the declared type parameter.
					serializer.Serialize( jsonWriter, value, typeof( T ) );
				}

				// A StringWriter keeps its text after the JSON writer disposes it, so ToString
				// still returns the whole output.
				return sw.ToString();
			}
		}

		public static T ReadJsonFromFile<T>( string fileName, bool showErrorIfCannotRead = true )
		{
			try
			{
				// ReadAllText returns null when reading fails, and deserializing null throws, so a
				// missing file ends in the catch.
				return Newtonsoft.Json.JsonConvert.DeserializeObject<T>( ReadAllText( fileName ) );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return default( T );
			}
		}

		public static T ReadJsonFromFile<T>( string cloudContainerName, string fileOrBlobName, out bool readOk )
		{
			return ReadJsonFromFile<T>( fileOrBlobName, out readOk );
		}

		public static T ReadJsonFromFile<T>( string fileName, out bool readOk ) //needed for for example PersistentData
		{
			try
			{
				// readOk is set before the read and set back to false in the catch, so it stays
				// true only when both reading and deserializing succeed.
				readOk = true;
				return Newtonsoft.Json.JsonConvert.DeserializeObject<T>( ReadAllText( fileName ) );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				readOk = false;
				return default( T );
			}
		}

		public static bool WriteJsonToFile<T>( string fileName, T objectToWrite )
		{
			if( IsContent( fileName ) )
			{
				Log.Error( "Cannot write to content." );
				return false;
			}

			try
			{
				string formattedJson = JsonConvertEx.SerializeObject( objectToWrite );
				// WriteAllText creates the file or overwrites it completely.
				System.IO.File.WriteAllText( fileName, formattedJson );
				return true;
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return false;
			}
		}

		public static bool WriteJsonToFile<T>( string cloudContainerName, string fileOrBlobName, T objectToWrite )
		{
			return WriteJsonToFile<T>( fileOrBlobName, objectToWrite );
		}
		#endregion
	}
}

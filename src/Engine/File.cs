using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

using System.Reflection;
using System.Threading.Tasks;

using System.Linq;
using System.Runtime.Serialization;

namespace Engine
{
	public partial class File
	{
		private bool _isContent;
		private Stream _stream;
		private StreamReader _streamReader;
		private StreamWriter _streamWriter;

		#region Constructs
		/// <summary>
		/// Constructs an empty File class.
		/// </summary>
		public File()
		{
		}

		/// <summary>
		/// Make sure to close the file properly when object is disposed.
		/// </summary>
		~File()
		{
			try
			{
				Close();
			}
			catch( Exception )
			{
			}
		}
		#endregion

		#region Streams
		public bool IsOpen()
		{
			return _stream != null;
		}

		public bool IsReadyToRead()
		{
			return _streamReader != null;
		}
		#endregion

		#region Opening a file
		/// <summary>
		/// Opens a file
		/// </summary>
		/// <param name="fileName">File to open</param>
		/// <param name="showErrorIfDoesNotExist">Write an error in the log if the file does not exist</param>
		/// <returns>The opening of the file was succesful</returns>
		public bool OpenFile( string fileName, bool showErrorIfDoesNotExist = true )
		{
			if( IsContent( fileName ) )
			{
				return OpenContentFile( fileName, showErrorIfDoesNotExist );
			}

			return OpenNormalFile( fileName, false, showErrorIfDoesNotExist );
		}

		/// <summary>
		/// Open a file only if it exists.
		/// </summary>
		/// <param name="fileName">File name to open</param>
		/// <param name="showErrorIfDoesNotExist">Write an error message if the file does not exist</param>
		/// <returns>True on success</returns>
		public bool OpenFileIfExists( string fileName, bool showErrorIfDoesNotExist = false )
		{
			if( !Exists( fileName, false ) )
			{
				return false;
			}

			if( IsContent( fileName ) )
			{
				return OpenContentFile( fileName, showErrorIfDoesNotExist );
			}

			return OpenNormalFile( fileName, false, showErrorIfDoesNotExist );
		}

		/// <summary>
		/// Opens a content file (a file that is in the Content folder).
		/// </summary>
		/// <param name="fileName">File to open</param>
		/// <param name="showErrorIfDoesNotExist">Write an error in the log if the file does not exist</param>
		/// <returns>Openeing the file was succesful</returns>
		private bool OpenContentFile( string fileName, bool showErrorIfDoesNotExist = true )
		{
			if( IsOpen() )
			{
				Log.Error( "File was already opened: " + fileName );
				Close();
			}

			_isContent = false;

			// Check that filename is not empty
			if( String.IsNullOrEmpty( fileName ) )
			{
				if( showErrorIfDoesNotExist )
				{
					Log.Error( "No fileName specified" );
				}
				return false;
			}

			try
			{
				Stream stream = Android.Assets.GetAssetManager().Open( fileName );
				// Android's asset streams cannot seek, so their Position and Length (IsAtEnd)
				// throw; such a stream is copied into memory.
				if( !stream.CanSeek )
				{
					using( Stream assetStream = stream )
					{
						stream = new MemoryStream();
						assetStream.CopyTo( stream );
						stream.Position = 0;
					}
				}
				_stream = stream;
			}
			catch( Exception exc )
			{
				if( showErrorIfDoesNotExist )
				{
					Log.Exception( exc );
				}
				return false;
			}

			_isContent = true;
			return true;
		}

		/// <summary>
		/// Opens a normal file.
		/// </summary>
		/// <param name="fileName">File to open</param>
		/// <param name="forReadingOnly">Open the file for reading only</param>
		/// <param name="showErrorIfDoesNotExist">Write an error in the log if the file does not exist</param>
		/// <returns>Openeing the file was succesful</returns>
		private bool OpenNormalFile( string fileName, bool forReadingOnly, bool showErrorIfDoesNotExist )
		{
			if( IsOpen() )
			{
				Log.Error( "File was already opened: " + fileName );
				Close();
			}

			if( String.IsNullOrEmpty( fileName ) )
			{
				if( showErrorIfDoesNotExist )
				{
					Log.Error( "No file name specified" );
				}
				return false;
			}

			bool success = true;
			try
			{
				if( forReadingOnly )
				{
					_stream = System.IO.File.Open( fileName, FileMode.Open, FileAccess.Read );
				}
				else
				{
					_stream = System.IO.File.Open( fileName, FileMode.Open );
				}
			}
			catch( Exception exc )
			{
				if( showErrorIfDoesNotExist )
				{
					Log.Exception( exc );
				}
				success = false;
			}
			if( !success )
			{
				return false;
			}

			_isContent = false;
			return true;
		}
		#endregion

		#region Creating a file
		/// <summary>
		/// Creates a file for reading and writing. 
		/// </summary>
		/// <param name="fileName">The name of the file to create.</param>
		/// <param name="allowCreatingInContent">Usually cannot create a file in the Content path. Set to true to allow creating content files.</param>
		/// <returns>True if succesful.</returns>
		public bool CreateFile( string fileName, bool allowCreatingInContent = false )
		{
			if( IsContent( fileName ) )
			{
				if( allowCreatingInContent )
				{
					return CreateNormalFile( fileName );
				}

				Log.ErrorNotSupported();
				return false;
			}

			return CreateNormalFile( fileName );
		}

		/// <summary>
		/// Creates a normal file for reading and writing.
		/// </summary>
		/// <param name="fileName">The name of the file to create</param>
		/// <returns>True if succesful</returns>
		private bool CreateNormalFile( string fileName )
		{
			if( String.IsNullOrEmpty( fileName ) )
			{
				Log.Error( "No fileName specified" );
				return false;
			}
			if( IsOpen() )
			{
				Log.Error( "File was already opened: " + fileName );
				return false;
			}

			bool success = true;
			try
			{
				_stream = System.IO.File.Open( fileName, FileMode.Create );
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

			_isContent = false;
			return true;
		}

		/// <summary>
		/// Opens a file for appending. Creates a new one if it does not exist.
		/// </summary>
		/// <param name="fileName">State the name of the file to open.</param>
		/// <returns>True if succesful opening of file.</returns>
		public bool OpenForAppending( string fileName )
		{
			if( IsContent( fileName ) )
			{
				Log.ErrorNotSupported();
				return false;
			}

			return OpenNormalFileForAppending( fileName );
		}

		/// <summary>
		/// Opens a file for appending. Creates a new one if it does not exist.
		/// </summary>
		/// <param name="fileName">State the name of the file to open.</param>
		/// <returns>True if succesful opening of file.</returns>
		private bool OpenNormalFileForAppending( string fileName )
		{
			if( String.IsNullOrEmpty( fileName ) )
			{
				Log.Error( "No fileName specified" );
				return false;
			}
			if( IsOpen() )
			{
				Log.Error( "File was already opened: " + fileName );
				return false;
			}

			try
			{
				//FileMode.Append automatically creates a new file if it does not already exist.
				_stream = System.IO.File.Open( fileName, FileMode.Append );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return false;
			}

			_isContent = false;
			return true;
		}
		#endregion

		#region Read and write
		/// <summary>
		/// Prepares the opened file for reading. 
		/// Have to call this before the file can be read.
		/// </summary>
		/// <returns>True if succesfully prepared for reading.</returns>
		public bool PrepareForReading()
		{
			if( !IsOpen() )
			{
				Log.Error( "File is not open." );
				return false;
			}
			if( _streamReader != null )
			{
				Log.Error( "Already prepared." );
				return false;
			}

			try
			{
				//StreamReader reads text from a stream (unknown encoding).
				_streamReader = new StreamReader( _stream );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return false;
			}
			return true;
		}

		public static bool UseWindowsEndOfLineCharactersWhenWritingLines = false;

		/// <summary>
		/// Prepares the opened file for writing.
		/// Have to call this before the file can be written to.
		/// </summary>
		/// <returns>True if succesfully prepared for writing.</returns>
		public bool PrepareForWriting()
		{
			if( !IsOpen() )
			{
				Log.Error( "File is not open." );
				return false;
			}
			if( _streamWriter != null )
			{
				Log.Error( "Already prepared." );
				return false;
			}

			try
			{
				//StreamWriter writes text to a stream (unknown encoding).
				_streamWriter = new StreamWriter( _stream );
				if( UseWindowsEndOfLineCharactersWhenWritingLines )
				{
					_streamWriter.NewLine = "\r\n";
				}
				else
				{
					_streamWriter.NewLine = "\n";
				}
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return false;
			}
			return true;
		}

		/// <summary>
		/// Open a file for reading. Does not open a file that does not exist.
		/// </summary>
		/// <param name="fileName">File name to open</param>
		/// <param name="showErrorIfDoesNotExist">Write an error message if the file does not exist</param>
		/// <returns>True on success</returns>
		public bool OpenForReading( string fileName, bool showErrorIfDoesNotExist = true )
		{
			if( IsContent( fileName ) )
			{
				return OpenContentFileForReading( fileName, showErrorIfDoesNotExist );
			}

			return OpenNormalFileForReading( fileName, showErrorIfDoesNotExist );
		}

		/// <summary>
		/// Opens a content file for reading.
		/// </summary>
		/// <param name="fileName">The content file to open</param>
		/// <param name="showErrorIfDoesNotExist">Write an error message if the file does not exist</param>
		/// <returns>True on success</returns>
		private bool OpenContentFileForReading( string fileName, bool showErrorIfDoesNotExist = true )
		{
			if( !OpenContentFile( fileName, showErrorIfDoesNotExist ) )
			{
				return false;
			}
			if( !PrepareForReading() )
			{
				Close();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Opens a normal file for reading.
		/// </summary>
		/// <param name="fileName">The content file to open</param>
		/// <param name="showErrorIfDoesNotExist">Write an error message if the file does not exist</param>
		/// <returns>True on success</returns>
		private bool OpenNormalFileForReading( string fileName, bool showErrorIfDoesNotExist = true )
		{
			if( !OpenNormalFile( fileName, true, showErrorIfDoesNotExist ) )
			{
				return false;
			}
			if( !PrepareForReading() )
			{
				Close();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Open a file for reading only if it exists
		/// </summary>
		/// <param name="fileName">File name to open</param>
		/// <returns>True on success</returns>
		public bool OpenForReadingIfExists( string fileName )
		{
			return OpenForReading( fileName, false );
		}

		/// <summary>
		/// Reads one line from file.
		/// </summary>
		/// <returns>Contents of the line, null if EOF.</returns>
		public string ReadLine()
		{
			if( _stream == null )
			{
				Log.Error( "File is not opened." );
				return null;
			}
			if( _streamReader == null )
			{
				Log.Error( "File is not ready for reading." );
				return null;
			}

			try
			{
				//returns null if EOF.
				return _streamReader.ReadLine();
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return null;
			}
		}

		/// <summary>
		/// Writes one line to file
		/// </summary>
		/// <param name="text">Text to write</param>
		/// <returns>True on succesfull writing.</returns>
		public bool WriteLine( string text )
		{
			if( _stream == null )
			{
				Log.Error( "File is not opened." );
				return false;
			}
			if( _streamWriter == null )
			{
				Log.Error( "File is not ready for writing." );
				return false;
			}

			try
			{
				_streamWriter.WriteLine( text );
				return true;
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return false;
			}
		}
		#endregion

		#region Read and write structs

		#region Binary
		//For the BinaryFormatter
		public static BinaryFormatter GetBinaryFormatter()
		{
			return new BinaryFormatter
			{
				Binder = new CustomizedBinder()
			};
		}

		public sealed class CustomizedBinder : SerializationBinder
		{
			public override Type BindToType( string assemblyName, string typeName )
			{
				const string actual = "SharedAssembly, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
				assemblyName = Assembly.GetExecutingAssembly().FullName;
				typeName = typeName.Replace( actual, assemblyName );
				return Type.GetType( String.Format( "{0}, {1}", typeName, assemblyName ) );
			}

			public override void BindToName( Type serializedType, out string assemblyName, out string typeName )
			{
				base.BindToName( serializedType, out assemblyName, out typeName );
				assemblyName = "SharedAssembly, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null";
			}
		}

		//Generic version
		public T ReadBinary<T>( out bool readProblem, bool showErrorIfCannotRead = true )
		{
			if( _stream == null )
			{
				Log.Error( "File is not opened." );
				readProblem = true;
				return default( T );
			}
			if( _streamReader != null )
			{
				Log.Error( "File should not be prepared for stream reading." );
				readProblem = true;
				return default( T );
			}

			try
			{
				readProblem = false;
				return (T)GetBinaryFormatter().Deserialize( _stream );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				readProblem = true;
				return default( T );
			}
		}

		public bool WriteBinary<T>( T objectToWrite )
		{
			if( _isContent )
			{
				Log.Error( "Cannot write to content." );
				return false;
			}
			if( _stream == null )
			{
				Log.Error( "File has not been opened for writing." );
				return false;
			}
			if( _streamReader != null )
			{
				Log.Error( "File has been prepared for reading." );
				return false;
			}
			if( objectToWrite == null )
			{
				Log.Error( "Nothing to write." );
				return false;
			}

			try
			{
				GetBinaryFormatter().Serialize( _stream, objectToWrite );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return false;
			}
			return true;
		}
		#endregion

		#region Bytes
		public byte[] ReadBytes( int numBytesToRead )
		{
			if( _stream == null )
			{
				Log.Error( "File is not opened." );
				return null;
			}
			if( numBytesToRead < 1 )
			{
				Log.ErrorBadParameters();
				return null;
			}

			try
			{
				byte[] ret = null;
				//Have to use MemoryStream, because byte[] can grow in size.
				using( MemoryStream memstream = new MemoryStream() )
				{
					//Read to a byte array, must be big enough.
					byte[] array = new byte[ numBytesToRead ];
					int bytesRead = 0;
					int n;
					while( bytesRead < array.Length && ( n = _stream.Read( array, bytesRead, array.Length - bytesRead ) ) > 0 )
					{
						bytesRead += n;
					}
					if( bytesRead != numBytesToRead )
					{
						Log.Error( "Read " + bytesRead + " bytes, not " + numBytesToRead + "." );
						return null;
					}

					//Write the read bytes to MemoryStream.
					memstream.Write( array, 0, bytesRead );

					//Save the stream as a byte array and return it.
					ret = memstream.ToArray();

					if( ret.Length != numBytesToRead )
					{
						Log.ErrorInternalError();
						return null;
					}
					return ret;
				}
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return null;
			}
		}

		public async Task<byte[]> ReadBytesAsync( int numBytesToRead )
		{
			if( _stream == null )
			{
				Log.Error( "File is not opened." );
				return null;
			}
			if( numBytesToRead < 1 )
			{
				Log.ErrorBadParameters();
				return null;
			}

			try
			{
				byte[] ret = null;
				//Have to use MemoryStream, because byte[] can grow in size.
				using( MemoryStream memstream = new MemoryStream() )
				{
					//Read to a byte array, must be big enough.
					byte[] array = new byte[ numBytesToRead ];
					int bytesRead = await _stream.ReadAsync( array, 0, array.Length );
					if( bytesRead != numBytesToRead )
					{
						Log.Error( "Read " + bytesRead + " bytes, not " + numBytesToRead + "." );
						return null;
					}

					//Write the read bytes to MemoryStream.
					await memstream.WriteAsync( array, 0, bytesRead );

					//Save the stream as a byte array and return it.
					ret = memstream.ToArray();

					if( ret.Length != numBytesToRead )
					{
						Log.ErrorInternalError();
						return null;
					}
					return ret;
				}
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return null;
			}
		}

		public bool ReadBytes( byte[] array, int startPos = 0, int? sizeToRead = null )
		{
			if( _stream == null )
			{
				Log.Error( "File has not been opened." );
				return false;
			}

			if( array == null || array.Length == 0 )
			{
				Log.Error( "Nothing to write." );
				return false;
			}
			if( sizeToRead == null )
			{
				sizeToRead = array.Length - startPos;
			}
			if( startPos < 0 || startPos > array.Length || startPos + sizeToRead.Value > array.Length )
			{
				Log.Error( "Array not big enough. [" + startPos + ", " + sizeToRead.Value + ", " + array.Length );
				return false;
			}

			try
			{
				int numBytesRead = 0;
				int n;
				while( numBytesRead < sizeToRead.Value && ( n = _stream.Read( array, startPos + numBytesRead, sizeToRead.Value - numBytesRead ) ) > 0 )
				{
					numBytesRead += n;
				}
				if( numBytesRead < sizeToRead.Value )
				{
					Log.Error( "Only read " + numBytesRead + ", not " + sizeToRead.Value );
					return false;
				}
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return false;
			}

			return true;
		}

		public bool WriteBytes( in byte[] array, int startPos = 0, int? sizeToWrite = null )
		{
			if( _isContent )
			{
				Log.Error( "Cannot write to content." );
				return false;
			}

			if( _stream == null )
			{
				Log.Error( "File has not been opened for writing." );
				return false;
			}
			if( _streamReader != null )
			{
				Log.Error( "File has been prepared for reading." );
				return false;
			}

			if( array == null || array.Length == 0 )
			{
				Log.Error( "Nothing to write." );
				return false;
			}
			if( sizeToWrite == null )
			{
				sizeToWrite = array.Length - startPos;
			}
			if( startPos < 0 || startPos > array.Length || startPos + sizeToWrite.Value > array.Length )
			{
				Log.Error( "Array not big enough. [" + startPos + ", " + sizeToWrite.Value + ", " + array.Length );
				return false;
			}

			try
			{
				_stream.Write( array, startPos, sizeToWrite.Value );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return false;
			}

			return true;
		}

		public async Task<bool> WriteBytesAsync( byte[] array, int startPos = 0, int? sizeToWrite = null )
		{
			if( _isContent )
			{
				Log.Error( "Cannot write to content." );
				return false;
			}

			if( _stream == null )
			{
				Log.Error( "File has not been opened for writing." );
				return false;
			}
			if( _streamReader != null )
			{
				Log.Error( "File has been prepared for reading." );
				return false;
			}

			if( array == null || array.Length == 0 )
			{
				Log.Error( "Nothing to write." );
				return false;
			}
			if( sizeToWrite == null )
			{
				sizeToWrite = array.Length - startPos;
			}
			if( startPos < 0 || startPos > array.Length || startPos + sizeToWrite.Value > array.Length )
			{
				Log.Error( "Array not big enough. [" + startPos + ", " + sizeToWrite.Value + ", " + array.Length );
				return false;
			}

			try
			{
				await _stream.WriteAsync( array, startPos, sizeToWrite.Value );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return false;
			}

			return true;
		}

		public static bool WriteBytesToFile( string fileName, byte[] bytes )
		{
			if( fileName.IsEmpty() )
			{
				Log.ErrorBadParameters();
				return false;
			}

			File file = new File();
			bool opened = file.CreateFile( fileName );
			if( !opened )
			{
				return false;
			}

			bool wrote = file.WriteBytes( bytes );
			if( !wrote )
			{
				file.Close();
				Delete( fileName );
				return false;
			}

			file.Close();
			return true;
		}

		public static async Task<bool> WriteBytesToFileAsync( string fileName, byte[] bytes )
		{
			if( fileName.IsEmpty() )
			{
				Log.ErrorBadParameters();
				return false;
			}

			File file = new File();
			bool opened = file.CreateFile( fileName );
			if( !opened )
			{
				return false;
			}

			bool wrote = await file.WriteBytesAsync( bytes );
			if( !wrote )
			{
				file.Close();
				Delete( fileName );
				return false;
			}

			file.Close();
			return true;
		}
		#endregion

		#region Structs
		public bool ReadStructFromBytes<T>( ref T structure ) where T : struct
		{
			var structSize = Utilities.GetStructureSize( structure );
			if( !structSize.HasValue || structSize.Value <= 0 )
			{
				Log.Error( "No struct size." );
				return false;
			}
			byte[] bytes = new byte[ structSize.Value ];
			if( !ReadBytes( bytes ) )
			{
				return false;
			}

			if( !Utilities.ByteArrayToStructure( bytes, ref structure ) )
			{
				return false;
			}

			return true;
		}

		public bool ReadStructFromBytes<T>( ref T structure, ByteArrays.ReadStructDelegate<T> cb ) where T : struct
		{
			var structSize = Utilities.GetStructureSize( structure );
			if( !structSize.HasValue || structSize.Value <= 0 )
			{
				Log.Error( "No struct size." );
				return false;
			}
			byte[] bytes = new byte[ structSize.Value ];
			if( !ReadBytes( bytes ) )
			{
				return false;
			}

			if( !ByteArrays.ReadStructFromByteArray( bytes, ref structure, cb ) )
			{
				return false;
			}

			return true;
		}

		public bool WriteStructAsBytes<T>( in T structure ) where T : struct
		{
			byte[] bytes = Utilities.StructureToByteArray( structure );
			if( bytes == null )
			{
				return false;
			}

			return WriteBytes( bytes );
		}

		public static bool WriteStructAsBytesToFile<T>( string fileName, in T structure ) where T : struct
		{
			File file = new File();
			bool opened = file.CreateFile( fileName );
			if( !opened )
			{
				return false;
			}

			bool wrote = file.WriteStructAsBytes( structure );
			if( !wrote )
			{
				file.Close();
				Delete( fileName );
				return false;
			}

			file.Close();
			return true;
		}
		#endregion

		#endregion

		#region Access to stream
		public bool Rewind()
		{
			Log.Error( Log.StandardError.NotImplemented );
			return false;
		}

		public bool MoveToPosition( ulong pos ) //Seek
		{
			Log.Error( Log.StandardError.NotImplemented );
			return false;
		}

		public bool MoveToPositionFromCurrentPosition( ulong pos )
		{
			Log.Error( Log.StandardError.NotImplemented );
			return false;
		}

		public bool MoveToEnd()
		{
			Log.Error( Log.StandardError.NotImplemented );
			return false;
		}

		//tell
		public ulong GetPosition()
		{
			Log.Error( Log.StandardError.NotImplemented );
			return 0;
		}

		/// <summary>
		/// Does the file position mark EOF
		/// </summary>
		/// <returns>True if position is at EOF or beyond. False if there are bytes to be read.</returns>
		public bool IsAtEnd() //feof
		{
			if( _stream == null )
			{
				Log.Error( "Not opened." );
				return false;
			}

			if( _stream.Position >= _stream.Length )
			{
				return true;
			}
			return false;
		}
		#endregion

		#region Close
		public void Close()
		{
			if( !IsOpen() )
			{
				return;
			}

			if( _streamReader != null )
			{
				_streamReader.Dispose();
				_streamReader = null;
			}
			if( _streamWriter != null )
			{
				_streamWriter.Dispose();
				_streamWriter = null;
			}
			if( _stream != null )
			{
				_stream.Dispose();
				_stream = null;
			}

			_isContent = false;
		}
		#endregion

		#region Read/write entirely

		#region Text
		public static string ReadAllText( string fileName )
		{
			if( IsContent( fileName ) )
			{
				return ReadAllTextFromContentFile( fileName );
			}
			return ReadAllTextFromNormalFile( fileName );
		}

		private static string ReadAllTextFromContentFile( string fileName )
		{
			try
			{
				using( System.IO.Stream stream = Android.Assets.GetAssetManager().Open( fileName ) )
				{
					var sr = new System.IO.StreamReader( stream );
					return sr.ReadToEnd();
				}
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return null;
			}
		}

		private static string ReadAllTextFromNormalFile( string fileName )
		{
			try
			{
				return System.IO.File.ReadAllText( fileName );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return null;
			}
		}
		#endregion

		#region Lines
		public static string[] ReadAllLines( string fileName )
		{
			if( IsContent( fileName ) )
			{
				return ReadAllLinesFromContentFile( fileName );
			}
			return ReadAllLinesFromNormalFile( fileName );
		}

		public static string[] ReadAllLinesFromContentFile( string fileName )
		{
			try
			{
				List<string> lines = Android.Assets.ReadAllLinesFromFile( fileName );
				if( lines == null )
				{
					return null;
				}

				return lines.Select( x => x.ToString() ).ToArray();
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return null;
			}
		}

		public static string[] ReadAllLinesFromNormalFile( string fileName )
		{
			try
			{
				return System.IO.File.ReadAllLines( fileName );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return null;
			}
		}

		public static async Task<string[]> ReadAllLinesFromNormalFileAsync( string fileName )
		{
			try
			{
				return await FileEx.ReadAllLinesAsync( fileName );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return null;
			}
		}
		#endregion

		#region Bytes
		public static byte[] ReadAllBytes( string fileName )
		{
			byte[] bytes = null;
			try
			{
				bytes = System.IO.File.ReadAllBytes( fileName );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
			}
			return bytes;
		}

		public static async Task<byte[]> ReadAllBytesAsync( string fileName )
		{
			try
			{
				return await FileEx.ReadAllBytesAsync( fileName );
			}
			catch( Exception exc )
			{
				Log.Exception( exc );
				return null;
			}
		}
		#endregion

		#endregion
	}
}

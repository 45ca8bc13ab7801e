// Stands in for the Android API's Android.Net (Uri), Android.Database (cursors),
// Android.Provider (contacts), Android.Media (audio manager) and Android.Webkit (MIME types).
using System;
using System.Collections.Generic;

namespace Android.Net
{
	public class Uri
	{
		private readonly string _text;

		private Uri(string text)
		{
			_text = text;
		}

		public static Uri Parse(string uriString) => new Uri(uriString);

		public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(System.IO.Path.GetFullPath(file.Path)).AbsoluteUri);

		/// <summary>
		/// The text before the first colon, or null when there is none.
		/// </summary>
		public string Scheme
		{
			get
			{
				int colon = _text.IndexOf(':');
				return colon > 0 ? _text.Substring(0, colon) : null;
			}
		}

		/// <summary>
		/// The decoded path; a uri without a scheme is a path already.
		/// </summary>
		public string Path => System.Uri.TryCreate(_text, UriKind.Absolute, out System.Uri uri) ? System.Uri.UnescapeDataString(uri.AbsolutePath) : _text;

		public override string ToString() => _text;
	}
}

namespace Android.Database
{
	public interface ICursor : IDisposable
	{
		bool MoveToNext();
		int GetColumnIndex(string columnName);
		string GetString(int columnIndex);
		void Close();
	}
}

namespace Android.Provider
{
	public static class ContactsContract
	{
		public static class CommonDataKinds
		{
			public static class Email
			{
				public static Android.Net.Uri ContentUri { get; } = Android.Net.Uri.Parse("content://com.android.contacts/data/emails");
			}
		}
	}
}

namespace Android.Media
{
	public class AudioManager
	{
		/// <summary>
		/// No other program's music is known of here.
		/// </summary>
		public bool IsMusicActive => false;
	}
}

namespace Android.Webkit
{
	public class MimeTypeMap
	{
		private static readonly Dictionary<string, string> _extensions = new Dictionary<string, string>
		{
			["image/jpeg"] = "jpg", ["image/png"] = "png", ["image/gif"] = "gif", ["image/bmp"] = "bmp", ["image/webp"] = "webp",
		};

		public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

		public string GetExtensionFromMimeType(string mimeType) => mimeType != null && _extensions.TryGetValue(mimeType, out string extension) ? extension : null;

		/// <summary>
		/// The extension of the url's last path part, without the dot; empty when it has none.
		/// </summary>
		public static string GetFileExtensionFromUrl(string url)
		{
			string path = url.Split('?', '#')[0];
			string name = path.Substring(path.LastIndexOf('/') + 1);
			int dot = name.LastIndexOf('.');
			return dot >= 0 ? name.Substring(dot + 1) : "";
		}
	}
}

// Stands in for the Java classes Xamarin.Android hands over: Java.IO (files, readers),
// Java.Lang (Runtime.Exec of "logcat", Enum) and Java.Util.Regex.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Java.IO
{
	public class File
	{
		public File(string path)
		{
			Path = path;
		}

		public string Path { get; }

		public override string ToString() => Path;

		public static explicit operator string(File file) => file?.Path;
	}

	public class IOException : Exception
	{
		public IOException(string message) : base(message)
		{
		}
	}

	public class FileNotFoundException : IOException
	{
		public FileNotFoundException(string message) : base(message)
		{
		}
	}

	public abstract class Reader : IDisposable
	{
		internal TextReader Text;

		public void Close() => Text.Dispose();

		public void Dispose() => Close();
	}

	public class InputStreamReader : Reader
	{
		public InputStreamReader(Stream input)
		{
			Text = new StreamReader(input);
		}
	}

	public class FileReader : Reader
	{
		public FileReader(string fileName)
		{
			if (!System.IO.File.Exists(fileName))
				throw new FileNotFoundException(fileName);
			Text = new StreamReader(fileName);
		}
	}

	public class BufferedReader : Reader
	{
		public BufferedReader(Reader input, int size = 8192)
		{
			Text = input.Text;
		}

		public string ReadLine() => Text.ReadLine();
	}
}

namespace Java.Lang
{
	public abstract class Enum
	{
	}

	public class Process
	{
		internal Process(Stream inputStream)
		{
			InputStream = inputStream;
		}

		public Stream InputStream { get; }
	}

	public class Runtime
	{
		private static readonly Runtime _runtime = new Runtime();

		public static Runtime GetRuntime() => _runtime;

		/// <summary>
		/// Only "logcat" is on this machine's path (see Logcat); any other program cannot be run.
		/// </summary>
		public Process Exec(string[] progArray)
		{
			if (progArray.Length == 0 || progArray[0] != "logcat")
				throw new Java.IO.IOException("Cannot run program: " + progArray.FirstOrDefault());
			return new Process(new MemoryStream(Encoding.UTF8.GetBytes(Logcat.Dump(progArray))));
		}
	}

	/// <summary>
	/// Android keeps what the program writes to the console in the system log, which "logcat -d"
	/// prints. Here a copy of every console line (the latest 20000) is kept in memory from the
	/// start of the activity on.
	/// </summary>
	internal sealed class Logcat : TextWriter
	{
		private const int MaxLines = 20000;
		private static readonly Queue<string> _lines = new Queue<string>();
		private readonly TextWriter _console;
		private readonly StringBuilder _line = new StringBuilder();

		private Logcat(TextWriter console)
		{
			_console = console;
		}

		public override Encoding Encoding => _console.Encoding;

		internal static void Start()
		{
			if (!(Console.Out is Logcat))
				Console.SetOut(new Logcat(Console.Out));
		}

		/// <summary>
		/// The kept lines, one a line; "-e REGEX" (also as one argument, the regex maybe in quotes)
		/// keeps only the lines it matches. The other options change nothing here.
		/// </summary>
		internal static string Dump(string[] args)
		{
			Regex filter = null;
			for (int i = 0; i < args.Length; i++)
			{
				string arg = args[i].Trim();
				if (arg == "-e" && i + 1 < args.Length)
					arg = "-e " + args[++i];
				if (arg.StartsWith("-e "))
					filter = new Regex(arg.Substring(3).Trim().Trim('"'));
			}
			lock (_lines)
				return string.Concat(_lines.Where(l => filter == null || filter.IsMatch(l)).Select(l => l + "\n"));
		}

		public override void Write(char value) => Write(new[] { value }, 0, 1);

		public override void Write(char[] buffer, int index, int count)
		{
			_console.Write(buffer, index, count);
			lock (_lines)
			{
				for (int i = index; i < index + count; i++)
				{
					if (buffer[i] == '\n')
					{
						_lines.Enqueue(_line.ToString());
						_line.Clear();
						if (_lines.Count > MaxLines)
							_lines.Dequeue();
					}
					else if (buffer[i] != '\r')
						_line.Append(buffer[i]);
				}
			}
		}

		public override void Flush() => _console.Flush();
	}
}

namespace Java.Util.Regex
{
	public sealed class Pattern
	{
		private readonly System.Text.RegularExpressions.Regex _regex;

		private Pattern(string regex)
		{
			_regex = new System.Text.RegularExpressions.Regex(@"\A(?:" + regex + @")\z");
		}

		public static Pattern Compile(string regex) => new Pattern(regex);

		public Matcher Matcher(string input) => new Matcher(_regex, input);
	}

	public sealed class Matcher
	{
		private readonly System.Text.RegularExpressions.Regex _regex;
		private readonly string _input;
		private System.Text.RegularExpressions.Match _match;

		internal Matcher(System.Text.RegularExpressions.Regex regex, string input)
		{
			_regex = regex;
			_input = input;
		}

		/// <summary>
		/// Whether the whole input matches.
		/// </summary>
		public bool Matches()
		{
			_match = _regex.Match(_input);
			return _match.Success;
		}

		public int GroupCount() => _regex.GetGroupNumbers().Length - 1;

		public string Group(int group) => _match.Groups[group].Value;
	}
}

// Stand-in for the recommend web service: Recommend.Send does an HTTP GET of
// <url>?data=<encrypted base64 text> and counts the recommendation as sent only when the reply is "Y".
// Run: dotnet run --project stubs/Recommend/Recommend.Stub.csproj [port]
// then point the game at it: RECOMMEND_URL=http://127.0.0.1:<port>/cgi-bin/common/recommend/RecommendIG.cgi
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Recommend.Stub
{
	public static class Program
	{
		/// <summary>
		/// The data of every recommendation received, oldest first, kept as sent (encrypted base64).
		/// </summary>
		public static readonly List<string> Received = new List<string>();

		public static void Main(string[] args)
		{
			Serve(Start(args.Length > 0 ? int.Parse(args[0]) : 2993));
		}

		public static HttpListener Start(int port)
		{
			var listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Console.WriteLine("Recommend stand-in listening on http://127.0.0.1:" + port + "/");
			return listener;
		}

		public static void Serve(HttpListener listener)
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				// The data is base64, so it is read raw from the URL: '+' must not turn into a space.
				string query = context.Request.Url.Query;
				int start = query.IndexOf("data=", StringComparison.Ordinal);
				string data = start < 0 ? "" : query.Substring(start + 5).Split('&')[0];
				bool ok = context.Request.HttpMethod == "GET" && data.Length > 0;
				if (ok)
					lock (Received)
						Received.Add(data);
				Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " data: " + data.Length + " chars -> " + (ok ? "Y" : "N"));
				byte[] reply = Encoding.ASCII.GetBytes(ok ? "Y" : "N");
				context.Response.ContentType = "text/plain";
				context.Response.OutputStream.Write(reply, 0, reply.Length);
				context.Response.Close();
			}
		}
	}
}

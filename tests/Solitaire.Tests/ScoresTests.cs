/*
 * Tests the online scores client against a local StubServer that keeps at most two scores per set.
 * It also tests the message byte formats, the TCP socket client and server reading replies and
 * requests that arrive split across reads, and how the web client handles a stalled or failed
 * download. The score tests each use their own set number (1001, 1002, 1003), so their lists on
 * the shared server stay apart. All Scores objects share one static temporary folder.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using BrasaRix;
using Engine;
using Engine.Internet;
using ScoresServer;
using ScoresServer.Stub;
using Xunit;

namespace Solitaire.Tests;

/// <summary>
/// Starts the scores server stand-in on 127.0.0.1 (two scores per set at most) for the tests.
/// </summary>
public sealed class ScoresServerFixture : IDisposable
{
	/// <summary>
	/// IClassFixture gives all tests in ScoresTests one instance, so the server starts before the
	/// first test and stops after the last.
	/// </summary>
	public readonly StubServer Server = new StubServer(2);

	public ScoresServerFixture()
	{
		Server.Start();
	}

	public void Dispose()
	{
		Server.Stop();
	}
}

public class ScoresTests : IClassFixture<ScoresServerFixture>
{
	private readonly ScoresServerFixture _fixture;

	public ScoresTests(ScoresServerFixture fixture)
	{
		_fixture = fixture;
	}

	/// <summary>
	/// Static, so every Scores built in any test, including the second one in the file round-trip
	/// test, uses the same folder.
	/// </summary>
	private static readonly string Folder = Directory.CreateTempSubdirectory("scores").FullName;

	/// <summary>
	/// Only the set and the first value change between scores; user 7, Ann, GB and the second value
	/// 1234 are fixed so the read-back can be compared in one tuple.
	/// </summary>
	private static Scores.Score MakeScore(uint set, int score)
	{
		return new Scores.Score
		{
			SetNum = set, DateAddedUTC = Date.CurrentDateUtc, UserId = 7, Name = "Ann", CountryCode = "GB",
			Value1Int32 = score, Value2Int32 = 1234
		};
	}

	private static Scores SetupScores(uint set)
	{
		Scores scores = new Scores(Folder, new Encryption("test-key", true), false);
		// Setup must succeed before the scores can be submitted or updated.
		Assert.True(scores.Setup(Scores.GameId.SolKlondike, 710, 120, 710, 201, set, Scores.Range.Year, null, false, 60));
		return scores;
	}

	/// <summary>
	/// Polls IsUpdateFinished every 20 ms while it returns 0, for at most 20 seconds. The tests
	/// expect 1 after a good download and -1 after a failed one, and a 0 here means the wait ran
	/// out.
	/// </summary>
	private static sbyte WaitForUpdate(Scores scores, uint set, out string message)
	{
		DataDownloader.Status status;
		bool oldVersion;
		sbyte finished;
		DateTime end = DateTime.Now.AddSeconds(20);
		while ((finished = scores.IsUpdateFinished(set, out status, out message, out oldVersion)) == 0 && DateTime.Now < end)
			System.Threading.Thread.Sleep(20);
		return finished;
	}

	[Fact]
	public void SubmittedScoreComesBackInRequest()
	{
		Scores scores = SetupScores(1001);
		int minScore;
		Assert.Equal(Scores.SubmitResult.AddedNew, scores.SubmitScore(Scores.GameId.SolKlondike, 100, 710, 201, 1001, MakeScore(1001, 850), null, null, out minScore));

		// Update only starts the download; the result is collected by WaitForUpdate.
		Assert.True(scores.Update());
		Assert.Equal(1, WaitForUpdate(scores, 1001, out _));
		Scores.Score got = Assert.Single(scores.GetScoresList(false));
		Assert.Equal(("Ann", "GB", 850, 1234, (ushort)7), (got.Name, got.CountryCode, got.Value1Int32, got.Value2Int32, got.UserId));
		Assert.True(got.DateAddedUTC.Is(Date.CurrentDateUtc));

		// The list was kept in its file, so a fresh setup reads it back.
		Scores again = SetupScores(1001);
		// The new Scores returns 2 for a set whose list is already in its file, and its first
		// score is the 850 submitted above.
		Assert.Equal(2, again.UpdateIfNeeded(1001, false));
		Assert.Equal(850, again.GetScore(0).Value1Int32);
	}

	[Fact]
	public void SubmitErrorsAndTooLow()
	{
		Scores scores = SetupScores(1002);
		int minScore;
		// A bad score is refused by the server with an error message.
		Assert.Equal(Scores.SubmitResult.Error, scores.SubmitScore(Scores.GameId.SolKlondike, 100, 710, 201, 1002, MakeScore(1002, 0), null, null, out minScore));
		// An older protocol version gets the server's version back.
		Assert.Equal(Scores.SubmitResult.OldVersion, scores.SubmitScore(Scores.GameId.SolKlondike, 99, 710, 201, 1002, MakeScore(1002, 500), null, null, out minScore));
		// The set is full with 300 and 200, so 150 needs at least 201.
		scores.SubmitScore(Scores.GameId.SolKlondike, 100, 710, 201, 1002, MakeScore(1002, 300), null, null, out minScore);
		scores.SubmitScore(Scores.GameId.SolKlondike, 100, 710, 201, 1002, MakeScore(1002, 200), null, null, out minScore);
		// With the two places taken by 300 and 200, the minimum is one above the lowest kept
		// score: 200 + 1 = 201.
		Assert.Equal(Scores.SubmitResult.TooLow, scores.SubmitScore(Scores.GameId.SolKlondike, 100, 710, 201, 1002, MakeScore(1002, 150), null, null, out minScore));
		Assert.Equal(201, minScore);
	}

	[Fact]
	public void NoServerAnswering()
	{
		// Stops the shared server for this test only; the finally block starts it again so later
		// tests in the class find it running.
		_fixture.Server.Stop();
		try
		{
			Scores scores = SetupScores(1003);
			int minScore;
			Assert.Equal(Scores.SubmitResult.Error, scores.SubmitScore(Scores.GameId.SolKlondike, 100, 710, 201, 1003, MakeScore(1003, 500), null, null, out minScore));
			Assert.True(scores.Update());
			string message;
			// With no server, the update ends with -1 and a message, and the client no longer
			// reports an update in progress.
			Assert.Equal(-1, WaitForUpdate(scores, 1003, out message));
			Assert.False(string.IsNullOrEmpty(message));
			Assert.False(scores.IsUpdating());
		}
		finally
		{
			_fixture.Server.Start();
		}
	}

	[Fact]
	public void MessagesWrittenAndReadBack()
	{
		Messages.GetScores get = new Messages.GetScores
		{
			MessageId = Messages.Id.GetScores, ServerVersion = 120, GameVersion = 710, Platform = (byte)'A',
			GameId = Scores.GameId.SolKlondike, Set = 2000037, Range = Scores.Range.Week, NumberOfEntries = 201
		};
		byte[] getBytes = get.ToByteArray();
		// The encoded GetScores request is 14 bytes, and decoding it gives a value equal to the
		// original.
		Assert.Equal(14, getBytes.Length);
		Messages.GetScores getBack = new Messages.GetScores();
		Messages.GetScores.FromByteArray(new ByteArrays.Reader(getBytes), ref getBack);
		Assert.Equal(get, getBack);

		Messages.SubmitScore submit = new Messages.SubmitScore
		{
			MessageId = Messages.Id.SubmitScore, ServerVersion = 100, GameVersion = 710, Platform = (byte)'A',
			GameId = Scores.GameId.SolKlondike, Set = 5, UserId = 7, Value1 = 850, Value2 = -2, Value3 = 3, Value4 = 4,
			Flag1 = 1, Flag4 = -1, Date = new Date(2024, 3, 15), UseDailyScores = true
		};
		submit.SetName("Ann");
		submit.SetCountryCode("GB");
		submit.SetExtraId("fb1");
		byte[] submitBytes = submit.ToByteArray();
		// The encoded SubmitScore is 93 bytes. After decoding, the signed flags keep their signs
		// and the date number comes back unchanged.
		Assert.Equal(93, submitBytes.Length);
		Messages.SubmitScore submitBack = new Messages.SubmitScore();
		Messages.SubmitScore.FromByteArray(new ByteArrays.Reader(submitBytes), ref submitBack);
		Assert.Equal(submit.ToString(), submitBack.ToString());
		Assert.Equal(((sbyte)1, (sbyte)-1, true, 1518165u), (submitBack.Flag1, submitBack.Flag4, submitBack.UseDailyScores, submitBack.Date.GetNumber()));
		Assert.True(submitBack.IsValid());

		Messages.GeneralMessage general = new Messages.GeneralMessage { MessageId = Messages.Id.SubmitResponse, SubCode1 = 2 };
		general.SetMessage("201");
		bool err;
		Messages.GeneralMessage generalBack = ByteArrays.ReadStructFromByteArray<Messages.GeneralMessage>(general.ToByteArray(), Messages.GeneralMessage.FromByteArray, out err);
		Assert.False(err);
		// A decoded GeneralMessage prints as "(SubCode1): message", here "(2): 201".
		Assert.Equal("(2): 201", generalBack.ToString());
	}

	[Fact]
	public void SocketMessagesSplitAcrossReads()
	{
		const string key = "test-key-123";
		byte[] payload = new byte[3000];
		new System.Random(5).NextBytes(payload);
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		try
		{
			// The reply's four end bytes come in two reads.
			Task.Run(delegate
			{
				using TcpClient peer = listener.AcceptTcpClient();
				NetworkStream stream = peer.GetStream();
				byte[] buffer = new byte[4096];
				int n;
				// Reads until a read ends with a 0 byte, which the peer takes as the end of the
				// client's request.
				while ((n = stream.Read(buffer, 0, buffer.Length)) > 0 && buffer[n - 1] != 0) { }
				byte[] reply = Compression.EncryptAndCompressData(key, payload);
				// The encrypted payload is sent with two zero bytes, and 300 ms later two more, so
				// the client must wait for the second part before it can return.
				stream.Write(reply.Concat(new byte[2]).ToArray());
				System.Threading.Thread.Sleep(300);
				stream.Write(new byte[2]);
				// This last read keeps the connection open until the client closes it.
				stream.Read(buffer, 0, buffer.Length);
			});
			// The client must return exactly the decrypted payload, even though its end marker
			// came in two reads.
			Assert.Equal(payload, TcpSocketClient.ConnectAndSendData("127.0.0.1", (ushort)port, key, new byte[] { 1, 2, 3 }, 3));
		}
		finally
		{
			listener.Stop();
		}

		// A request's read that ends on a 0 or a 255 inside its data is not its end.
		byte[] request = Compression.EncryptAndCompressData(key, payload);
		byte[] received = null;
		// Binds port 0 to get a free port number, then releases it so TcpSocketServer can bind
		// that port.
		listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		var server = new TcpSocketServer(key, (ushort)port, delegate (byte[] data, out bool disconnect) { disconnect = false; received = data; return new byte[] { 1 }; });
		Assert.True(server.Setup());
		try
		{
			foreach (byte marker in new byte[] { 0, 255 })
			{
				// Cuts the request just after the first 0 or 255 found from index 100 on. If the
				// byte is not there, IndexOf gives -1 and split becomes 0, so the whole request
				// goes in the delayed write.
				int split = Array.IndexOf(request, marker, 100) + 1;
				using TcpClient client = new TcpClient("127.0.0.1", port);
				client.GetStream().Write(request, 0, split);
				Task.Run(delegate
				{
					System.Threading.Thread.Sleep(300);
					// The rest of the request, plus its 0 terminator, follows 300 ms later.
					client.GetStream().Write(request.Skip(split).Append((byte)0).ToArray());
				});
				while (!server.AreAnyIncomingMessagesWaiting())
					System.Threading.Thread.Sleep(10);
				// Clears received so the check below proves that the callback ran for this
				// request.
				received = null;
				Assert.True(server.ProcessAnyIncomingMessage(out _));
				Assert.Equal(payload, received);
			}
		}
		finally
		{
			server.Shutdown();
		}
	}

	/// <summary>
	/// A web server on 127.0.0.1 that gives every request the same answer and then says no more,
	/// keeping the connection open.
	/// </summary>
	private static TcpListener WebServer(string answer, out string url)
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/file";
		Task.Run(async delegate
		{
			var held = new List<TcpClient>();
			try
			{
				while (true)
				{
					TcpClient client = await listener.AcceptTcpClientAsync();
					held.Add(client);
					client.GetStream().Write(Encoding.ASCII.GetBytes(answer));
				}
			}
			catch (Exception)
			{
				held.ForEach(c => c.Close());
			}
		});
		return listener;
	}

	/// <summary>
	/// Turns the completion callback into a result: true or false as reported, or null if no report
	/// comes within 10 seconds.
	/// </summary>
	private static bool? DownloadFile(string url, double timeoutInSeconds)
	{
		var done = new TaskCompletionSource<bool>();
		Assert.True(EngineWebClient.DownloadFileAsync(url, Path.Combine(Folder, "download.txt"), null, (ok, message) => done.TrySetResult(ok), 0, timeoutInSeconds));
		return done.Task.Wait(10000) ? done.Task.Result : null;
	}

	[Fact]
	public void WebDownloadsGiveUpOnAStallAndFailOnAnError()
	{
		// The server stops part way through the body.
		TcpListener server = WebServer("HTTP/1.1 200 OK\r\nContent-Length: 100\r\n\r\nabc", out string url);
		try
		{
			// The header promises 100 bytes but only 3 arrive, so with a 1-second timeout the
			// string download gives null and the file download gives false.
			Task<string> text = EngineWebClient.DownloadStringAsync(url, 1);
			Assert.True(text.Wait(10000), "the download did not time out");
			Assert.Null(text.Result);
			Assert.False(DownloadFile(url, 1));
		}
		finally
		{
			server.Stop();
		}

		server = WebServer("HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n\r\n", out url);
		try
		{
			// A 404 answer makes the file download report false.
			Assert.False(DownloadFile(url, 5));
		}
		finally
		{
			server.Stop();
		}
	}
}

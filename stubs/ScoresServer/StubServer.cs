// Stand-in for the scores server, which can't be had: it listens on 127.0.0.1 at
// ScoresServer.Common.SERVER_PORT, speaks the protocol of src/ScoresServer/Messages.cs (requests
// encrypted and compressed with Common.ENC_KEY, ended by one zero byte; replies ended by four),
// keeps the submitted scores in memory and answers requests for them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

using Engine;

namespace ScoresServer.Stub
{
	public class StubServer
	{
		private readonly TcpListener _listener;
		private readonly int _maxScores;
		private readonly List<Messages.SubmitScore> _scores = new List<Messages.SubmitScore>();

		/// <summary>
		/// A game set holds at most maxScores scores; a score not above the lowest of a full set is
		/// answered TooLow.
		/// </summary>
		public StubServer(int maxScores = 201)
		{
			_listener = new TcpListener(IPAddress.Loopback, Common.SERVER_PORT);
			_maxScores = maxScores;
		}

		public void Start()
		{
			_listener.Start();
			Task.Run(async delegate
			{
				while (true)
				{
					TcpClient client;
					try
					{
						client = await _listener.AcceptTcpClientAsync();
					}
					catch (Exception)
					{
						return;
					}
					_ = Task.Run(() => Serve(client));
				}
			});
		}

		public void Stop()
		{
			_listener.Stop();
		}

		private void Serve(TcpClient client)
		{
			using (client)
			{
				NetworkStream stream = client.GetStream();
				MemoryStream request = new MemoryStream();
				byte[] buffer = new byte[4096];
				int n;
				try
				{
					while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
					{
						// A lone 255 ends the session; a read ending in 0 ends a request.
						if (n == 1 && buffer[0] == 255 && request.Length == 0)
							return;
						if (buffer[n - 1] != 0)
						{
							request.Write(buffer, 0, n);
							continue;
						}
						request.Write(buffer, 0, n - 1);
						byte[] data = Compression.UncompressDataAndDecrpytIt(Common.ENC_KEY, request.ToArray());
						request.SetLength(0);
						byte[] reply = Compression.EncryptAndCompressData(Common.ENC_KEY,
							data == null ? Error("The request could not be read.") : Answer(data));
						byte[] send = new byte[reply.Length + 4];
						reply.CopyTo(send, 0);
						stream.Write(send, 0, send.Length);
					}
				}
				catch (IOException)
				{
				}
			}
		}

		public byte[] Answer(byte[] data)
		{
			try
			{
				ByteArrays.Reader br = new ByteArrays.Reader(data);
				switch ((Messages.Id)data[0])
				{
					case Messages.Id.GetScores:
					{
						Messages.GetScores msg = new Messages.GetScores();
						Messages.GetScores.FromByteArray(br, ref msg);
						if (msg.ServerVersion < Common.GET_SCORES_SERVER_VERSION)
							return Version(msg.ServerVersion, Common.GET_SCORES_SERVER_VERSION);
						return GetScores(msg);
					}
					case Messages.Id.SubmitScore:
					case Messages.Id.DeleteScore:
					{
						Messages.SubmitScore msg = new Messages.SubmitScore();
						Messages.SubmitScore.FromByteArray(br, ref msg);
						if (msg.ServerVersion < Common.SUBMIT_SCORES_SERVER_VERSION)
							return Version(msg.ServerVersion, Common.SUBMIT_SCORES_SERVER_VERSION);
						if (!msg.IsValid())
							return Error("Invalid score.");
						return msg.MessageId == Messages.Id.SubmitScore ? Submit(msg) : Delete(msg);
					}
					default:
						return Error("Unknown request.");
				}
			}
			catch (EndOfStreamException)
			{
				return Error("Short request.");
			}
		}

		private List<Messages.SubmitScore> GetSet(BrasaRix.Scores.GameId gameId, uint set)
		{
			List<Messages.SubmitScore> list = _scores.FindAll(s => s.GameId == gameId && s.Set == set);
			list.Sort((a, b) => a.Value1 != b.Value1 ? b.Value1.CompareTo(a.Value1) : a.Value2.CompareTo(b.Value2));
			return list;
		}

		private byte[] GetScores(Messages.GetScores msg)
		{
			Date today = Date.CurrentDateUtc;
			List<Messages.SubmitScore> list;
			lock (_scores)
			{
				list = GetSet(msg.GameId, msg.Set).FindAll(delegate(Messages.SubmitScore s)
				{
					bool day, week, month, year;
					BrasaRix.Scores.GetRangesFromDate(in today, in s.Date, out day, out week, out month, out year);
					switch (msg.Range)
					{
						case BrasaRix.Scores.Range.Year: return year;
						case BrasaRix.Scores.Range.Month: return month;
						case BrasaRix.Scores.Range.Week: return week;
						case BrasaRix.Scores.Range.Day: return day;
						default: return true;
					}
				});
			}
			if (list.Count > msg.NumberOfEntries)
				list.RemoveRange(msg.NumberOfEntries, list.Count - msg.NumberOfEntries);

			ByteArrays.Writer writer = new ByteArrays.Writer(Messages.ScoresHeader.GetByteArraySize() + list.Count * Messages.ScoreEntry.GetByteArraySize());
			writer.Write((byte)Messages.Id.ScoresCompact);
			writer.Write((uint)list.Count);
			foreach (Messages.SubmitScore s in list)
			{
				new Messages.ScoreEntry
				{
					UserId = s.UserId, NameBytes = s.NameBytes, CountryCodeBytes = s.CountryCodeBytes, Platform = s.Platform,
					Date = s.Date, Value1 = s.Value1, Value2 = s.Value2, Value3 = s.Value3, Value4 = s.Value4, ExtraIdBytes = s.ExtraIdBytes
				}.WriteBytes(writer);
			}
			return writer.GetBytes();
		}

		private byte[] Submit(Messages.SubmitScore msg)
		{
			BrasaRix.Scores.SubmitResult result = BrasaRix.Scores.SubmitResult.AddedNew;
			string text = "";
			lock (_scores)
			{
				List<Messages.SubmitScore> set = GetSet(msg.GameId, msg.Set);
				if (set.Count >= _maxScores && msg.Value1 <= set[_maxScores - 1].Value1)
				{
					result = BrasaRix.Scores.SubmitResult.TooLow;
					text = (set[_maxScores - 1].Value1 + 1).ToString();
				}
				else
				{
					if (set.Count >= _maxScores)
						_scores.Remove(set[set.Count - 1]);
					_scores.Add(msg);
				}
			}
			return Response(Messages.Id.SubmitResponse, (byte)result, text);
		}

		private byte[] Delete(Messages.SubmitScore msg)
		{
			int removed;
			lock (_scores)
			{
				removed = _scores.RemoveAll(s => s.GameId == msg.GameId && s.Set == msg.Set && s.UserId == msg.UserId &&
					s.GetName() == msg.GetName() && s.Value1 == msg.Value1 && s.Value2 == msg.Value2 && s.Date.Is(msg.Date));
			}
			return Response(Messages.Id.DeleteResponse, (byte)removed, "");
		}

		private static byte[] Response(Messages.Id id, byte subCode1, string text)
		{
			Messages.GeneralMessage msg = new Messages.GeneralMessage { MessageId = id, SubCode1 = subCode1 };
			msg.SetMessage(text);
			return msg.ToByteArray();
		}

		private static byte[] Error(string text)
		{
			Messages.ErrorMessage msg = new Messages.ErrorMessage { MessageId = Messages.Id.ErrorMessage };
			msg.SetErrorMessage(text);
			return msg.ToByteArray();
		}

		private static byte[] Version(ushort received, ushort server)
		{
			return new Messages.VersionMessage { MessageId = Messages.Id.VersionMessage, ServerVersion = server, ReceivedVersion = received }.ToByteArray();
		}

		public static void Main()
		{
			new StubServer().Start();
			Console.WriteLine("Scores server stand-in on 127.0.0.1:" + Common.SERVER_PORT + ". Ctrl+C stops it.");
			System.Threading.Thread.Sleep(Timeout.Infinite);
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ZalnoRo.Tests.InPayDirect
{
	/// <summary>
	/// Test stand-in for a processor host on 127.0.0.1 (an ephemeral port): answers each
	/// connection once, over HTTP or as a raw TCP exchange, and keeps what it was sent.
	/// </summary>
	internal sealed class HostStandIn : IDisposable
	{
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
		private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		private readonly Func<string, string> answer;
		private readonly bool http;
		private readonly Thread thread;
		public readonly List<string> Requests = new List<string>();
		/// <summary>The request line of each HTTP request ("POST /path HTTP/1.1").</summary>
		public readonly List<string> RequestLines = new List<string>();

		/// <summary>
		/// <paramref name="answer"/> gives the reply body for a request body; with
		/// <paramref name="http"/> the exchange is an HTTP POST and 200 reply.
		/// </summary>
		public HostStandIn(bool http, Func<string, string> answer)
		{
			this.http = http;
			this.answer = answer;
			listener.Start();
			thread = new Thread(Serve) { IsBackground = true };
			thread.Start();
		}

		public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

		public string Url => "http://127.0.0.1:" + Port + "/";

		private void Serve()
		{
			try
			{
				while (true)
				{
					using (TcpClient client = listener.AcceptTcpClient())
					{
						NetworkStream stream = client.GetStream();
						string requestLine = "";
						string body = http ? ReadHttp(stream, out requestLine) : ReadRaw(stream);
						lock (Requests) { Requests.Add(body); RequestLines.Add(requestLine); }
						byte[] reply = Latin1.GetBytes(answer(body));
						if (http)
						{
							byte[] head = Latin1.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/xml\r\nContent-Length: " + reply.Length + "\r\nConnection: close\r\n\r\n");
							stream.Write(head, 0, head.Length);
						}
						stream.Write(reply, 0, reply.Length);
						stream.Flush();
						Thread.Sleep(200);
					}
				}
			}
			catch (Exception)
			{
				// The listener was stopped.
			}
		}

		private static string ReadHttp(NetworkStream stream, out string requestLine)
		{
			MemoryStream data = new MemoryStream();
			int length = -1;
			int headerEnd = -1;
			byte[] buffer = new byte[4096];
			while (headerEnd < 0 || data.Length < headerEnd + length)
			{
				int count = stream.Read(buffer, 0, buffer.Length);
				if (count <= 0) break;
				data.Write(buffer, 0, count);
				string text = Latin1.GetString(data.ToArray());
				if (headerEnd < 0 && (headerEnd = text.IndexOf("\r\n\r\n", StringComparison.Ordinal)) >= 0)
				{
					headerEnd += 4;
					length = 0;
					foreach (string line in text.Substring(0, headerEnd).Split('\n'))
					{
						if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15).Trim());
					}
				}
			}
			string all = Latin1.GetString(data.ToArray());
			int lineEnd = all.IndexOf("\r\n", StringComparison.Ordinal);
			requestLine = lineEnd < 0 ? all : all.Substring(0, lineEnd);
			return headerEnd < 0 ? all : all.Substring(headerEnd);
		}

		/// <summary>A raw request ends with ETX (3), optionally followed by one LRC byte.</summary>
		private static string ReadRaw(NetworkStream stream)
		{
			MemoryStream data = new MemoryStream();
			stream.ReadTimeout = 5000;
			int value;
			while ((value = stream.ReadByte()) >= 0)
			{
				data.WriteByte((byte)value);
				if (value == 3)
				{
					if (stream.DataAvailable) data.WriteByte((byte)stream.ReadByte());
					break;
				}
			}
			return Latin1.GetString(data.ToArray());
		}

		public void Dispose()
		{
			listener.Stop();
		}
	}
}

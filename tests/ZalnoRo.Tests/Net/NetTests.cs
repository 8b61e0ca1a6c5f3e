/*
 * Tests the network helpers on this machine: host name lookup, and SMTP settings discovery against
 * SmtpListener. That small loopback server serves one client at a time and can refuse the first
 * MAIL commands. Each discovery call returns the settings that delivered a test mail, or null when
 * none did.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RENSATIX.Net.Mail;
using RENSATIX.Net.Network;
using Xunit;

namespace ZalnoRo.Tests.Net
{
	public class NetTests
	{
		/// <summary>
		/// A minimal SMTP server on 127.0.0.1 that refuses the first rejectMails senders and keeps
		/// the text of every mail it accepts. It offers no STARTTLS.
		/// </summary>
		internal sealed class SmtpListener : IDisposable
		{
			/// <summary>
			/// Port 0 lets the system pick a free port; Port reads it back once the listener has
			/// started.
			/// </summary>
			private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			/// <summary>
			/// Counts down on each MAIL: with 1, the first MAIL gets 530 and every later one gets
			/// 250.
			/// </summary>
			private int rejectMails;
			public readonly List<string> Mails = new List<string>();
			public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

			public SmtpListener(int rejectMails)
			{
				this.rejectMails = rejectMails;
				listener.Start();
				// A background thread, so it cannot keep the test process alive.
				new Thread(Serve) { IsBackground = true }.Start();
			}

			private void Serve()
			{
				try
				{
					// Clients are served one after another; the next is accepted only after QUIT
					// or a closed connection.
					while (true)
						using (var client = listener.AcceptTcpClient())
						using (var stream = client.GetStream())
						{
							var reader = new StreamReader(stream);
							var writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" };
							writer.WriteLine("220 localhost");
							string line;
							while ((line = reader.ReadLine()) != null)
							{
								var verb = line.Split(' ')[0].ToUpperInvariant();
								if (verb == "EHLO" || verb == "HELO")
									writer.WriteLine("250 localhost");
								else if (verb == "MAIL" && rejectMails-- > 0)
									writer.WriteLine("530 Authentication required");
								else if (verb == "MAIL" || verb == "RCPT" || verb == "RSET")
									writer.WriteLine("250 OK");
								else if (verb == "DATA")
								{
									writer.WriteLine("354 End with .");
									var mail = new StringBuilder();
									// Body lines up to the lone dot are kept; the dot line itself
									// is not.
									while ((line = reader.ReadLine()) != null && line != ".")
										mail.AppendLine(line);
									Mails.Add(mail.ToString());
									writer.WriteLine("250 Queued");
								}
								else if (verb == "QUIT")
								{
									writer.WriteLine("221 Bye");
									break;
								}
								else
									writer.WriteLine("502 Not implemented");
							}
						}
				}
				catch (Exception) { } // the listener was stopped
			}

			public void Dispose() => listener.Stop();
		}

		[Fact]
		public void GetAddressFromHostName_ResolvesThisMachine()
		{
			// localhost resolves to the IPv4 loopback, and a name in the reserved .invalid domain
			// gives null.
			Assert.Equal("127.0.0.1", NetworkUtilities.GetAddressFromHostName("localhost"));
			Assert.NotNull(NetworkUtilities.GetAddressFromHostName(Dns.GetHostName()));
			Assert.Null(NetworkUtilities.GetAddressFromHostName("no-such-host.invalid"));
		}

		[Fact]
		public void StartUnencryptedDiscovery_SendsTestMailAndReturnsWorkingSettings()
		{
			using (var smtp = new SmtpListener(0))
			{
				// No MAIL is refused, so the first unencrypted try sends, and its settings are
				// returned.
				var settings = new SmtpCommonSettingsDiscovery("studio@example.com", "secret", "ZalnoRo") { Host = "127.0.0.1", Port = smtp.Port }.StartUnencryptedDiscovery();

				Assert.Equal("127.0.0.1", settings.Host);
				Assert.Equal(smtp.Port, settings.Port);
				Assert.False(settings.EnableSsl);
				Assert.Equal("studio@example.com", settings.UserName);
				Assert.Equal("secret", settings.Password);
				Assert.Contains("Subject: Test message from ZalnoRo", Assert.Single(smtp.Mails));
			}
		}

		[Fact]
		public void Discovery_MovesOnUntilAPermutationSends()
		{
			using (var smtp = new SmtpListener(1))
			{
				var discovery = new SmtpCommonSettingsDiscovery("studio@example.com", "secret", "ZalnoRo") { Host = "127.0.0.1", Port = smtp.Port };

				// The server offers no STARTTLS, so every encrypted permutation fails.
				Assert.Null(discovery.StartEncryptedDiscovery());
				// The first unencrypted sender is refused; the next permutation logs on without the domain.
				Assert.Equal("studio", discovery.StartUnencryptedDiscovery().UserName);
				// The refused attempt delivered nothing; only the next attempt's mail was kept.
				Assert.Single(smtp.Mails);
			}
		}
	}
}

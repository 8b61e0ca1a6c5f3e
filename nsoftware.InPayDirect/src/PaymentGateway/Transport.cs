using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace PaymentGateway {
	/// <summary>
	/// Base of the engines that talk to a processor: connection settings, TLS, proxy, firewall,
	/// timeout and the events of the connection. The engines post requests over HTTPS
	/// (SetUrl, rf, rs or a) or exchange framed bytes over TCP, with or without TLS (f, FR, the
	/// pump UE hands what arrives to HandleIncoming).
	/// </summary>
	internal class ClientBase : ITimeoutSettings, IDisposable, IInterruptible, IProxyHost {
		protected internal object owner;

		/// <summary>The firewall that TCP connections go through.</summary>
		protected internal FirewallSettings FirewallSettings = new FirewallSettings();

		private CertificateData sslAcceptServerCert;
		private CertificateData sslCert;
		private CertificateData sslServerCert;
		private ProxyData proxy = new ProxyData();
		private volatile bool interrupted;

		private string localHost = "";
		private int localPort;
		private string remoteHost = "";
		private int remotePort;
		private int sslStartMode = 3;
		private int sslEnabledProtocols = 4032;
		private bool acceptData = true;

		private string url = "";
		private byte[] postData = new byte[0];
		private readonly List<KeyValuePair<string, string>> formFields = new List<KeyValuePair<string, string>>();
		private string contentType = "";
		private string otherHeaders = "";
		private string accept = "";
		private string httpVersion = "1.1";
		private long maxResponseSize;
		private bool followRedirects = true;
		private bool keepAlive;
		private string requestHeaders = "";
		private string statusLine = "";
		private string responseHeaders = "";
		private byte[] responseBody = new byte[0];

		private TcpClient tcp;
		private Stream stream;

		public ClientBase(object owner, object syncRoot) : base(syncRoot) {
			this.owner = owner;
		}

		public override void Dispose() {
			CloseConnection();
		}

		/// <summary>
		/// Clears a pending interrupt before a new exchange starts.
		/// </summary>
		public virtual void ClearInterrupt() {
		}

		/// <summary>Stops the call that is waiting; it ends with error 301.</summary>
		public virtual void Interrupt() {
			interrupted = true;
		}

		/// <summary>
		/// Data that arrived on a raw connection; <paramref name="endOfLine"/> tells whether it
		/// closes a line.
		/// </summary>
		public virtual void HandleIncoming(byte[] data, bool endOfLine) {
		}

		/// <summary>
		/// A named value that the engine keeps for its next request.
		/// </summary>
		public virtual void RecordMessages(string name, string value, string description, string category, string tag, bool enabled) {
		}

		public virtual void OnConnected(int code, string description) {
		}

		public virtual void OnDisconnected(int code, string description) {
		}

		public virtual void LogMessage(string message) {
		}

		/// <summary>
		/// The bytes received from the server, as they arrive.
		/// </summary>
		public virtual void OnResponseBytes(byte[] data) {
		}

		/// <summary>
		/// The bytes sent to the server, before they are sent.
		/// </summary>
		public virtual void OnRequestBytes(byte[] data) {
		}

		// Settings shared by all connections.

		public CertificateData GetSSLAcceptServerCert() {
			return sslAcceptServerCert;
		}

		public void SetSSLAcceptServerCert(CertificateData value) {
			sslAcceptServerCert = value;
		}

		public CertificateData GetSSLCert() {
			return sslCert;
		}

		public void SetSSLCert(CertificateData value) {
			sslCert = value;
		}

		public CertificateData GetSSLServerCert() {
			return sslServerCert;
		}

		public ProxyData GetProxy() {
			return proxy;
		}

		public void SetProxy(ProxyData value) {
			proxy = value ?? new ProxyData();
		}

		public string GetLocalHost() {
			return localHost;
		}

		public void SetLocalHost(string value) {
			localHost = value ?? "";
		}

		public int GetLocalPort() {
			return localPort;
		}

		public void SetLocalPort(int value) {
			if (value < 0 || value > 65535) throw new EngineException(502, "Invalid LocalPort.");
			localPort = value;
		}

		public string GetRemoteHost() {
			return remoteHost;
		}

		public void SetRemoteHost(string value) {
			remoteHost = value ?? "";
		}

		public int GetRemotePort() {
			return remotePort;
		}

		public void SetRemotePort(int value) {
			if (value < 0 || value > 65535) throw new EngineException(502, "Invalid RemotePort.");
			remotePort = value;
		}

		/// <summary>SSLStartMode: 0 automatic, 1 implicit, 2 explicit, 3 none.</summary>
		public void Vq(int value) {
			sslStartMode = value;
		}

		public int UL() {
			return sslStartMode;
		}

		/// <summary>The TLS versions allowed, as flags: 192 TLS 1.0, 768 TLS 1.1, 3072 TLS 1.2.</summary>
		public void VG(int value) {
			sslEnabledProtocols = value;
		}

		/// <summary>Puts the connection settings back to their defaults.</summary>
		public void KG() {
			CloseConnection();
			remoteHost = "";
			remotePort = 0;
			localHost = "";
			localPort = 0;
			sslStartMode = 3;
			sslEnabledProtocols = 4032;
			acceptData = true;
		}

		// HTTP.

		public string GetUrl() {
			return url;
		}

		public void SetUrl(string value) {
			url = value ?? "";
		}

		/// <summary>The body of the next POST.</summary>
		public void rf(byte[] data) {
			postData = data ?? new byte[0];
		}

		/// <summary>The body of the last request, as text.</summary>
		public string LE() {
			return Encoding.GetEncoding(28591).GetString(postData);
		}

		/// <summary>Adds a form field; the fields are posted when no body is set.</summary>
		public void k(string name, string value) {
			formFields.Add(new KeyValuePair<string, string>(name, value ?? ""));
		}

		/// <summary>The number of form fields; 0 clears them.</summary>
		public void c(int count) {
			if (count < formFields.Count) formFields.RemoveRange(count, formFields.Count - count);
		}

		/// <summary>The Content-Type of the request.</summary>
		public void rN(string value) {
			contentType = value ?? "";
		}

		/// <summary>Extra request headers, "Name: value" lines.</summary>
		public void ry(string value) {
			otherHeaders = value ?? "";
		}

		/// <summary>Adds the request header <paramref name="name"/>: <paramref name="value"/>.</summary>
		public void AddHeader(string name, string value) {
			otherHeaders += name + ": " + (value ?? "") + "\r\n";
		}

		/// <summary>The Accept header of the request.</summary>
		public void rv(string value) {
			accept = value ?? "";
		}

		/// <summary>The HTTP version, "1.0" or "1.1".</summary>
		public void SetVersion(string value) {
			httpVersion = value ?? "1.1";
		}

		/// <summary>The most bytes of a response that are kept; 0 keeps all.</summary>
		public void Lr(long value) {
			maxResponseSize = value;
		}

		public void ru(bool value) {
			followRedirects = value;
		}

		public void VA(bool value) {
			keepAlive = value;
		}

		/// <summary>Keeps the connection open after the exchange; false closes it.</summary>
		public void FC(bool value) {
			keepAlive = value;
			if (!value && stream != null) CloseConnection();
		}

		/// <summary>Clears the request and response of the last exchange.</summary>
		public void N() {
			postData = new byte[0];
			formFields.Clear();
			contentType = "";
			otherHeaders = "";
			accept = "";
			requestHeaders = "";
			statusLine = "";
			responseHeaders = "";
			responseBody = new byte[0];
		}

		/// <summary>The status line of the last response.</summary>
		public string LC() {
			return statusLine;
		}

		/// <summary>The headers of the last response.</summary>
		public string GetResponseHeaders() {
			return responseHeaders;
		}

		/// <summary>The body of the last response.</summary>
		public byte[] Lt() {
			return responseBody;
		}

		/// <summary>The request line and headers of the last request.</summary>
		protected internal byte[] ago {
			get { return Encoding.GetEncoding(28591).GetBytes(requestHeaders); }
		}

		/// <summary>An HTTP action on the URL: 1 GET, 2 POST, 4 reset.</summary>
		public void rs(int action) {
			switch (action) {
			case 0:
				break;
			case 1:
				Send("GET", url);
				break;
			case 2:
				Send("POST", url);
				break;
			case 4:
				N();
				CloseConnection();
				break;
			default:
				throw new EngineException(502, "Invalid action.");
			}
		}

		void IProxyHost.Post(string target) {
			a(target);
		}

		/// <summary>Gets <paramref name="target"/>.</summary>
		void IProxyHost.X(string target) {
			SetUrl(target);
			Send("GET", target);
		}

		bool IProxyHost.h() {
			return Ur();
		}

		/// <summary>The body of the last response, as text.</summary>
		public string hh() {
			return Encoding.GetEncoding(28591).GetString(responseBody);
		}

		/// <summary>Posts the request body (or the form fields) to <paramref name="target"/>.</summary>
		public void a(string target) {
			SetUrl(target);
			Send("POST", target);
		}

		private void Send(string method, string target) {
			if (target == null || target.Length == 0) throw new EngineException(-1, "No URL specified.");
			interrupted = false;
			HttpWebRequest request;
			try {
				request = (HttpWebRequest)WebRequest.Create(target);
			}
			catch (Exception e) {
				throw new EngineException(e, 502, "Invalid URL: " + target);
			}
			byte[] body = postData;
			if (method == "POST" && body.Length == 0 && formFields.Count > 0) {
				StringBuilder form = new StringBuilder();
				foreach (KeyValuePair<string, string> field in formFields) {
					if (form.Length > 0) form.Append('&');
					form.Append(Uri.EscapeDataString(field.Key)).Append('=').Append(Uri.EscapeDataString(field.Value));
				}
				body = Encoding.UTF8.GetBytes(form.ToString());
				if (contentType.Length == 0) contentType = "application/x-www-form-urlencoded";
			}
			request.Method = method;
			request.ProtocolVersion = httpVersion == "1.0" ? HttpVersion.Version10 : HttpVersion.Version11;
			request.KeepAlive = keepAlive;
			request.AllowAutoRedirect = followRedirects;
			if (GetTimeout() > 0) {
				request.Timeout = GetTimeout() * 1000;
				request.ReadWriteTimeout = GetTimeout() * 1000;
			}
			if (contentType.Length > 0) request.ContentType = contentType;
			if (accept.Length > 0) request.Accept = accept;
			foreach (string line in otherHeaders.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)) {
				int colon = line.IndexOf(':');
				if (colon > 0) request.Headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
			}
			if (proxy.X().Length > 0) {
				WebProxy webProxy = new WebProxy(proxy.X(), proxy.r() > 0 ? proxy.r() : 80);
				if (proxy.a().Length > 0) webProxy.Credentials = new NetworkCredential(proxy.a(), proxy.c());
				request.Proxy = webProxy;
			}
			else if (!proxy.y()) {
				request.Proxy = null;
			}
			X509Certificate2 clientCert = sslCert == null ? null : sslCert.GetCertificate();
			if (clientCert != null) request.ClientCertificates.Add(clientCert);
			request.ServerCertificateValidationCallback = ValidateServerCertificate;
			requestHeaders = method + " " + target + " HTTP/" + httpVersion + "\r\n" + request.Headers.ToString();
			statusLine = "";
			responseHeaders = "";
			responseBody = new byte[0];
			HttpWebResponse response = null;
			try {
				if (method == "POST") {
					request.ContentLength = body.Length;
					using (Stream output = request.GetRequestStream()) {
						output.Write(body, 0, body.Length);
					}
				}
				OnConnected(0, "Connected to " + request.RequestUri.Host + ".");
				try {
					response = (HttpWebResponse)request.GetResponse();
				}
				catch (WebException e) {
					response = e.Response as HttpWebResponse;
					if (response == null) throw;
				}
				ReadResponse(response);
			}
			catch (EngineException) {
				throw;
			}
			catch (WebException e) {
				if (e.Status == WebExceptionStatus.Timeout) throw new EngineException(301, "Timeout.");
				throw new EngineException(e, 151, "HTTP request failed: " + e.Message);
			}
			catch (IOException e) {
				throw new EngineException(e, 151, "HTTP request failed: " + e.Message);
			}
			finally {
				if (response != null) response.Close();
				OnDisconnected(0, "Disconnected.");
			}
			if (interrupted) {
				interrupted = false;
				throw new EngineException(301, "Interrupted.");
			}
			int status = (int)response.StatusCode;
			if (status >= 300) {
				throw new EngineException(status, "HTTP protocol error. " + statusLine);
			}
		}

		private void ReadResponse(HttpWebResponse response) {
			statusLine = "HTTP/" + response.ProtocolVersion + " " + (int)response.StatusCode + " " + response.StatusDescription;
			responseHeaders = response.Headers.ToString().TrimEnd('\r', '\n');
			MemoryStream body = new MemoryStream();
			using (Stream input = response.GetResponseStream()) {
				byte[] chunk = new byte[8192];
				int read;
				while ((read = input.Read(chunk, 0, chunk.Length)) > 0) {
					if (interrupted) break;
					int keep = read;
					if (maxResponseSize > 0 && body.Length + keep > maxResponseSize) keep = (int)(maxResponseSize - body.Length);
					body.Write(chunk, 0, keep);
					if (maxResponseSize > 0 && body.Length >= maxResponseSize) break;
				}
			}
			responseBody = body.ToArray();
		}

		// TLS.

		private bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors) {
			if (certificate == null) return false;
			X509Certificate2 server = new X509Certificate2(certificate);
			sslServerCert = new CertificateData(server.RawData);
			IComponentEvents events = owner as IComponentEvents;
			if (events != null) events.FireSSLStatus("Server certificate received: " + server.Subject);
			if (sslAcceptServerCert != null) {
				byte[] accepted = sslAcceptServerCert.Gb();
				if (accepted != null && ByteArrays.Equal(accepted, server.RawData)) return true;
			}
			bool[] accept = new bool[] { errors == SslPolicyErrors.None };
			string status = errors == SslPolicyErrors.None ? "OK" : errors.ToString();
			if (events != null) events.FireSSLServerAuthentication(server.RawData, server.Subject, server.Issuer, status, accept);
			return accept[0];
		}

		private SslProtocols EnabledProtocols() {
			SslProtocols protocols = SslProtocols.None;
			if ((sslEnabledProtocols & 192) != 0) protocols |= SslProtocols.Tls;
			if ((sslEnabledProtocols & 768) != 0) protocols |= SslProtocols.Tls11;
			if ((sslEnabledProtocols & 3072) != 0) protocols |= SslProtocols.Tls12;
			return protocols == SslProtocols.None ? SslProtocols.Tls12 : protocols;
		}

		// TCP.

		/// <summary>Whether the TCP connection is open.</summary>
		public bool Ur() {
			return tcp != null && tcp.Client != null && tcp.Connected;
		}

		/// <summary>Opens a TCP connection, through the firewall when one is set, and starts TLS
		/// unless SSLStartMode is 3 (none) or 2 (explicit).</summary>
		public void f(string host, int port) {
			if (Ur()) return;
			if (host == null || host.Length == 0) throw new EngineException(-1, "No host specified.");
			interrupted = false;
			StartTimer();
			try {
				tcp = new TcpClient();
				if (localHost.Length > 0 || localPort > 0) {
					tcp.Client.Bind(new IPEndPoint(localHost.Length > 0 ? IPAddress.Parse(localHost) : IPAddress.Any, localPort));
				}
				if (FirewallSettings.B().Length > 0 && FirewallSettings.S() != 0) {
					FirewallSettings.Connect(tcp, host, port, GetTimeout());
				}
				else {
					IAsyncResult pending = tcp.BeginConnect(host, port, null, null);
					if (!pending.AsyncWaitHandle.WaitOne(GetTimeout() > 0 ? GetTimeout() * 1000 : -1)) {
						throw new EngineException(301, "Timeout.");
					}
					tcp.EndConnect(pending);
				}
				stream = tcp.GetStream();
				if (sslStartMode == 0 || sslStartMode == 1) {
					IComponentEvents events = owner as IComponentEvents;
					if (events != null) events.FireSSLStatus("Starting TLS with " + host + ".");
					SslStream tls = new SslStream(stream, false, ValidateServerCertificate);
					X509CertificateCollection clientCerts = new X509CertificateCollection();
					X509Certificate2 clientCert = sslCert == null ? null : sslCert.GetCertificate();
					if (clientCert != null) clientCerts.Add(clientCert);
					tls.AuthenticateAsClient(host, clientCerts, EnabledProtocols(), false);
					stream = tls;
					if (events != null) events.FireSSLStatus("TLS negotiated: " + tls.SslProtocol + ".");
				}
			}
			catch (EngineException) {
				CloseConnection();
				throw;
			}
			catch (AuthenticationException e) {
				CloseConnection();
				throw new EngineException(e, 270, "TLS negotiation failed: " + e.Message);
			}
			catch (Exception e) {
				CloseConnection();
				throw new EngineException(e, 100, "Cannot connect to " + host + ":" + port + ": " + e.Message);
			}
			remoteHost = host;
			remotePort = port;
			OnConnected(0, "Connected to " + host + ":" + port + ".");
		}

		/// <summary>Takes over a connected socket as this engine's connection.</summary>
		protected internal void Adopt(Socket socket) {
			tcp = new AdoptedClient(socket);
			stream = tcp.GetStream();
			remoteHost = ((IPEndPoint)socket.RemoteEndPoint).Address.ToString();
			remotePort = ((IPEndPoint)socket.RemoteEndPoint).Port;
		}

		private sealed class AdoptedClient : TcpClient {
			public AdoptedClient(Socket socket) {
				Client = socket;
				Active = true;
			}
		}

		/// <summary>Sends bytes on the open connection and starts the timeout of the reply.</summary>
		public void FR(byte[] data) {
			if (stream == null) throw new EngineException(107, "Not connected.");
			try {
				stream.Write(data, 0, data.Length);
				stream.Flush();
			}
			catch (IOException e) {
				CloseConnection();
				throw new EngineException(e, 108, "Cannot send: " + e.Message);
			}
			StartTimer();
		}

		/// <summary>Closes the connection.</summary>
		public void y(bool abort, bool wait) {
			CloseConnection();
		}

		/// <summary>Connected: true opens the connection to the remote host and port, false closes it.</summary>
		public void r(bool connected) {
			if (connected) f(remoteHost, remotePort);
			else CloseConnection();
		}

		/// <summary>Connected: false closes the connection.</summary>
		public void Fq(bool connected) {
			if (!connected) CloseConnection();
		}

		/// <summary>AcceptData: while false, what arrives stays unread.</summary>
		public void Fs(bool value) {
			acceptData = value;
		}

		public void FU(bool value) {
			acceptData = value;
		}

		/// <summary>How long a closing connection may linger, in milliseconds.</summary>
		public void Fi(int milliseconds) {
			if (tcp != null && tcp.Client != null) tcp.Client.LingerState = new LingerOption(milliseconds > 0, milliseconds / 1000);
		}

		/// <summary>Reads what has arrived on the connection and hands it to HandleIncoming.</summary>
		public override void UE() {
			if (interrupted) {
				interrupted = false;
				throw new EngineException(301, "Interrupted.");
			}
			if (stream == null || !acceptData) {
				base.UE();
				return;
			}
			try {
				if (!(stream is SslStream) && tcp.Available == 0) {
					if (!tcp.Client.Poll(10000, SelectMode.SelectRead)) return;
				}
				else {
					tcp.ReceiveTimeout = 10;
				}
				byte[] buffer = new byte[4096];
				int read;
				try {
					read = stream.Read(buffer, 0, buffer.Length);
				}
				catch (IOException e) {
					SocketException socketError = e.InnerException as SocketException;
					if (socketError != null && socketError.SocketErrorCode == SocketError.TimedOut) return;
					throw;
				}
				if (read <= 0) {
					CloseConnection();
					return;
				}
				byte[] data = new byte[read];
				Array.Copy(buffer, data, read);
				HandleIncoming(data, false);
			}
			catch (IOException) {
				CloseConnection();
			}
			catch (ObjectDisposedException) {
				CloseConnection();
			}
		}

		private void CloseConnection() {
			bool wasOpen = stream != null;
			try {
				if (stream != null) stream.Close();
				if (tcp != null) tcp.Close();
			}
			catch (Exception) {
			}
			stream = null;
			tcp = null;
			if (wasOpen) OnDisconnected(0, "Disconnected.");
		}
	}

	/// <summary>
	/// The HTTP side of an engine: post or get a URL, its proxy and whether a connection is open.
	/// </summary>
	internal interface IProxyHost {
		void a(string target);
		void Post(string target);
		void X(string target);
		ProxyData GetProxy();
		bool h();
	}

	/// <summary>
	/// An engine whose running call can be stopped.
	/// </summary>
	internal interface IInterruptible {
		void Interrupt();
	}

	internal static class ByteArrays {
		public static bool Equal(byte[] a, byte[] b) {
			if (a == null || b == null || a.Length != b.Length) return false;
			for (int i = 0; i < a.Length; i++) if (a[i] != b[i]) return false;
			return true;
		}
	}

	/// <summary>
	/// The firewall or proxy that TCP connections go through: type 0 none, 1 tunnel (HTTP
	/// CONNECT), 2 SOCKS4, 3 SOCKS5.
	/// </summary>
	internal sealed class FirewallSettings {
		private bool autoDetect;
		private string host = "";
		private int port;
		private int type;
		private string user = "";
		private string password = "";

		public bool I() { return autoDetect; }
		public void y(bool value) { autoDetect = value; }
		public string B() { return host; }
		public void O(string value) { host = value ?? ""; }
		public int t() { return port; }
		public void p(int value) { port = value; }
		public int S() { return type; }
		public void M(int value) {
			if (value < 0 || value > 3) throw new EngineException(502, "Invalid FirewallType.");
			type = value;
		}
		public string l() { return user; }
		public void Q(string value) { user = value ?? ""; }
		public string r() { return password; }
		public void D(string value) { password = value ?? ""; }

		/// <summary>Connects <paramref name="client"/> to the firewall and asks it for a path to host:port.</summary>
		internal void Connect(TcpClient client, string targetHost, int targetPort, int timeout) {
			int firewallPort = port > 0 ? port : (type == 1 ? 80 : 1080);
			client.Connect(host, firewallPort);
			if (timeout > 0) {
				client.ReceiveTimeout = timeout * 1000;
			}
			NetworkStream net = client.GetStream();
			if (type == 1) {
				string request = "CONNECT " + targetHost + ":" + targetPort + " HTTP/1.1\r\nHost: " + targetHost + ":" + targetPort + "\r\n";
				if (user.Length > 0) {
					request += "Proxy-Authorization: Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password)) + "\r\n";
				}
				byte[] bytes = Encoding.ASCII.GetBytes(request + "\r\n");
				net.Write(bytes, 0, bytes.Length);
				StringBuilder reply = new StringBuilder();
				while (!reply.ToString().EndsWith("\r\n\r\n")) {
					int b = net.ReadByte();
					if (b < 0) break;
					reply.Append((char)b);
				}
				string status = reply.ToString();
				int space = status.IndexOf(' ');
				if (space < 0 || !status.Substring(space + 1).StartsWith("2")) {
					throw new EngineException(-1, "Firewall error: " + status.Split('\r')[0]);
				}
			}
			else if (type == 2) {
				IPAddress address = Dns.GetHostAddresses(targetHost)[0];
				MemoryStream request = new MemoryStream();
				request.WriteByte(4);
				request.WriteByte(1);
				request.WriteByte((byte)(targetPort >> 8));
				request.WriteByte((byte)targetPort);
				byte[] ip = address.GetAddressBytes();
				request.Write(ip, 0, 4);
				byte[] id = Encoding.ASCII.GetBytes(user);
				request.Write(id, 0, id.Length);
				request.WriteByte(0);
				net.Write(request.ToArray(), 0, (int)request.Length);
				byte[] reply = ReadExactly(net, 8);
				if (reply[1] != 90) throw new EngineException(-1, "Firewall error: SOCKS4 request refused (" + reply[1] + ").");
			}
			else {
				bool login = user.Length > 0;
				net.Write(login ? new byte[] { 5, 2, 0, 2 } : new byte[] { 5, 1, 0 }, 0, login ? 4 : 3);
				byte[] method = ReadExactly(net, 2);
				if (method[1] == 2) {
					byte[] name = Encoding.UTF8.GetBytes(user);
					byte[] secret = Encoding.UTF8.GetBytes(password);
					MemoryStream auth = new MemoryStream();
					auth.WriteByte(1);
					auth.WriteByte((byte)name.Length);
					auth.Write(name, 0, name.Length);
					auth.WriteByte((byte)secret.Length);
					auth.Write(secret, 0, secret.Length);
					net.Write(auth.ToArray(), 0, (int)auth.Length);
					if (ReadExactly(net, 2)[1] != 0) throw new EngineException(-1, "Firewall error: SOCKS5 login refused.");
				}
				else if (method[1] != 0) {
					throw new EngineException(-1, "Firewall error: no SOCKS5 method accepted.");
				}
				byte[] hostBytes = Encoding.ASCII.GetBytes(targetHost);
				MemoryStream request = new MemoryStream();
				request.Write(new byte[] { 5, 1, 0, 3, (byte)hostBytes.Length }, 0, 5);
				request.Write(hostBytes, 0, hostBytes.Length);
				request.WriteByte((byte)(targetPort >> 8));
				request.WriteByte((byte)targetPort);
				net.Write(request.ToArray(), 0, (int)request.Length);
				byte[] reply = ReadExactly(net, 4);
				if (reply[1] != 0) throw new EngineException(-1, "Firewall error: SOCKS5 request refused (" + reply[1] + ").");
				int rest = reply[3] == 1 ? 4 : reply[3] == 4 ? 16 : ReadExactly(net, 1)[0];
				ReadExactly(net, rest + 2);
			}
			client.ReceiveTimeout = 0;
		}

		private static byte[] ReadExactly(Stream input, int count) {
			byte[] data = new byte[count];
			int done = 0;
			while (done < count) {
				int read = input.Read(data, done, count - done);
				if (read <= 0) throw new EngineException(-1, "Firewall error: connection closed.");
				done += read;
			}
			return data;
		}
	}

	/// <summary>
	/// The HTTP proxy of the HTTPS engines.
	/// </summary>
	internal class ProxyData : ICloneable, IDisposable {
		private int authScheme;
		private bool autoDetect;
		private string password = "";
		private int port = 80;
		private string server = "";
		private int ssl;
		private string user = "";

		public ProxyData() {
		}

		public ProxyData(string server, int port) {
			GV(server);
			GR(port);
		}

		public ProxyData(string server, int port, string user, string password) : this(server, port) {
			GG(user);
			Fz(password);
		}

		public int O() { return authScheme; }
		public void Fe(int value) {
			if (value < 0 || value > 4) throw new EngineException(502, "Invalid AuthScheme.");
			authScheme = value;
		}
		public bool y() { return autoDetect; }
		public void GK(bool value) { autoDetect = value; }
		public string c() { return password; }
		public void Fz(string value) { password = value ?? ""; }
		public int r() { return port; }
		public void GR(int value) {
			if (value < 0 || value > 65535) throw new EngineException(502, "Invalid Port.");
			port = value;
		}
		public string X() { return server; }
		public void GV(string value) { server = value ?? ""; }
		public int D() { return ssl; }
		public void GF(int value) {
			if (value < 0 || value > 3) throw new EngineException(502, "Invalid SSL.");
			ssl = value;
		}
		public string a() { return user; }
		public void GG(string value) { user = value ?? ""; }

		public object Clone() {
			return MemberwiseClone();
		}

		public void Dispose() {
		}
	}
}

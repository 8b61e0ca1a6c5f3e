using System;

namespace PaymentGateway {
	/// <summary>
	/// The root of every engine object: the lock it shares with its component, the charset and
	/// the licence state of the library.
	/// </summary>
	internal class IEngineAccess {
		protected internal object syncRoot;

		/// <summary>
		/// The line break that separates the parts of a raw exchange.
		/// </summary>
		public static readonly byte[] C = new byte[] { 13, 10 };

		/// <summary>
		/// Whether the library is licensed as a whole, so that no component needs a runtime key.
		/// No such licence exists for this build.
		/// </summary>
		public static bool IsLicenseVerified() {
			return false;
		}

		/// <summary>
		/// The charset an engine uses until one is configured: the system's default.
		/// </summary>
		public static string DefaultCharset() {
			return System.Text.Encoding.Default.WebName;
		}

		public IEngineAccess(object syncRoot) {
			this.syncRoot = syncRoot;
		}

		/// <summary>
		/// The field writer the engine formats its records with.
		/// </summary>
		protected internal StringHelper Formatter = new StringHelper();

		/// <summary>
		/// Reports a problem that does not stop the running call, as an Error event.
		/// </summary>
		public void ReportError(EngineException warning) {
			OnError(warning.GetCode(), warning.GetDescription());
		}

		public object GetSyncRoot() {
			return syncRoot;
		}

		public void SetSyncRoot(object value) {
			syncRoot = value;
		}

		/// <summary>
		/// Sets ("Name=Value") or reads ("Name") one configuration setting; a setting returns "".
		/// </summary>
		public string Config(string configurationString) {
			return ReadSetting(new FieldReader(configurationString));
		}

		/// <summary>
		/// The length of <paramref name="value"/>; 0 for null.
		/// </summary>
		public int D(string value) {
			return value == null ? 0 : value.Length;
		}

		/// <summary>
		/// The whole number in <paramref name="value"/>; 0 when it holds none.
		/// </summary>
		public int W(string value) {
			int result;
			return int.TryParse(value == null ? "" : value.Trim(), out result) ? result : 0;
		}

		/// <summary>
		/// Reports an error that does not stop the running call; the engines that have a component
		/// hand it on as the Error event.
		/// </summary>
		public virtual void OnError(int code, string description) {
		}

		/// <summary>
		/// Reads (query) or writes one Config setting. An unknown setting is an error.
		/// </summary>
		protected internal virtual string ReadSetting(FieldReader setting) {
			throw new EngineException(-1, "Unknown configuration setting: " + setting.GetName());
		}
	}

	/// <summary>
	/// Base of the engines that only format or parse data and make no connection.
	/// </summary>
	internal class ITimeoutSettings : IEngineAccess {
		public ITimeoutSettings(object syncRoot) : base(syncRoot) {
		}
	}

	/// <summary>
	/// Base of the engines that talk to a processor: connection settings, TLS, proxy, timeout and
	/// the events of the connection.
	/// </summary>
	internal class ClientBase : IEngineAccess {
		protected internal object owner;

		public ClientBase(object owner, object syncRoot) : base(syncRoot) {
			this.owner = owner;
		}

		/// <summary>
		/// Clears a pending interrupt before a new exchange starts.
		/// </summary>
		public virtual void ClearInterrupt() {
		}

		/// <summary>
		/// Data that arrived on a raw connection; <paramref name="endOfLine"/> tells whether it
		/// closes a line.
		/// </summary>
		public virtual void HandleIncoming(byte[] data, bool endOfLine) {
		}

		public virtual void SetTimeout(int timeout) {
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
	}
}

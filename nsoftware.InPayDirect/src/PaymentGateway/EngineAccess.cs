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
		/// Whether each component must check its own runtime key, that is, the library is not
		/// licensed as a whole.
		/// </summary>
		public static bool RequiresRuntimeKey() {
			return !IsLicenseVerified();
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

		public void ReportError(int code, string description) {
			ReportError(new EngineException(code, description));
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
		/// Compares two values, ignoring case: 0 when they are equal, below or above 0 as
		/// <paramref name="a"/> sorts before or after <paramref name="b"/>.
		/// </summary>
		public int CompareText(string a, string b) {
			return string.Compare(a ?? "", b ?? "", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Compares the first <paramref name="length"/> characters of two values, as CompareText.
		/// </summary>
		public int ComparePrefix(string a, string b, int length) {
			return string.Compare(a ?? "", 0, b ?? "", 0, length, StringComparison.OrdinalIgnoreCase);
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
	/// Base of the engines that only format or parse data and make no connection, and of the
	/// transport: the timeout of a call and the pump that runs while a call waits.
	/// </summary>
	internal class ITimeoutSettings : IEngineAccess, IDisposable {
		/// <summary>Serializes whole exchanges on one engine.</summary>
		protected internal readonly object pk = new object();

		private int timeout;
		private string charset = DefaultCharset();
		private DateTime deadline = DateTime.MaxValue;

		public ITimeoutSettings(object syncRoot) : base(syncRoot) {
		}

		/// <summary>The character set that text is sent and received in.</summary>
		public string GetCharset() {
			return charset;
		}

		public void SetCharset(string value) {
			charset = value ?? "";
		}

		/// <summary>Releases what the engine holds; an engine without a connection holds nothing.</summary>
		public virtual void Dispose() {
		}

		/// <summary>The timeout of a call in seconds; 0 waits without end.</summary>
		public int GetTimeout() {
			return timeout;
		}

		public int D() {
			return timeout;
		}

		public virtual void SetTimeout(int timeout) {
			if (timeout < 0) throw new EngineException(502, "Invalid Timeout.");
			this.timeout = timeout;
		}

		/// <summary>Starts the timeout of the call that is waiting.</summary>
		protected internal void StartTimer() {
			deadline = timeout > 0 ? DateTime.Now.AddSeconds(timeout) : DateTime.MaxValue;
		}

		/// <summary>
		/// Runs the pump once, then throws 301 when the timeout of the waiting call has passed.
		/// </summary>
		public void Ua() {
			UE();
			if (DateTime.Now > deadline) {
				deadline = DateTime.MaxValue;
				throw new EngineException(301, "Timeout.");
			}
		}

		/// <summary>
		/// Handles what has arrived while a call waits; the connected engines read their socket here.
		/// </summary>
		public virtual void UE() {
			System.Threading.Thread.Sleep(1);
		}

		/// <summary>Waits <paramref name="milliseconds"/>, running the pump.</summary>
		public void VR(int milliseconds) {
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end) {
				UE();
				System.Threading.Thread.Sleep(10);
			}
		}
	}
}

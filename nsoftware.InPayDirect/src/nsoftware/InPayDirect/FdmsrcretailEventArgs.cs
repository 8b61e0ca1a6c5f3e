using System;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// Fired immediately after a connection completes (or fails).
	/// </summary>
	public class FdmsrcretailConnectedEventArgs : System.EventArgs {
		internal string Charset = null;
		/// <summary>
		/// Zero for success, otherwise the error code.
		/// </summary>
		public int StatusCode {
			get { return _StatusCode; }
		}
		internal int _StatusCode = 0;
		/// <summary>
		/// The status description.
		/// </summary>
		public string Description {
			get { return _Description; }
		}
		internal string _Description = null;
	}

	/// <summary>
	/// Fired when a connection is closed.
	/// </summary>
	public class FdmsrcretailDisconnectedEventArgs : System.EventArgs {
		internal string Charset = null;
		/// <summary>
		/// Zero for a normal close, otherwise the error code.
		/// </summary>
		public int StatusCode {
			get { return _StatusCode; }
		}
		internal int _StatusCode = 0;
		/// <summary>
		/// The status description.
		/// </summary>
		public string Description {
			get { return _Description; }
		}
		internal string _Description = null;
	}

	/// <summary>
	/// Information about errors during data delivery.
	/// </summary>
	public class FdmsrcretailErrorEventArgs : System.EventArgs {
		internal string Charset = null;
		/// <summary>
		/// The error code.
		/// </summary>
		public int ErrorCode {
			get { return _ErrorCode; }
		}
		internal int _ErrorCode = 0;
		/// <summary>
		/// A text description of the error.
		/// </summary>
		public string Description {
			get { return _Description; }
		}
		internal string _Description = null;
	}

	/// <summary>
	/// Shows the progress of the secure connection.
	/// </summary>
	public class FdmsrcretailSSLStatusEventArgs : System.EventArgs {
		internal string Charset = null;
		/// <summary>
		/// The status message.
		/// </summary>
		public string Message {
			get { return _Message; }
		}
		internal string _Message = null;
	}

	/// <summary>
	/// Shows the progress of the connection.
	/// </summary>
	public class FdmsrcretailStatusEventArgs : System.EventArgs {
		internal string Charset = null;
		/// <summary>
		/// The status message.
		/// </summary>
		public string Message {
			get { return _Message; }
		}
		internal string _Message = null;
	}
}

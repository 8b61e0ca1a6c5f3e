using System;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// Fired immediately after a connection completes (or fails).
	/// </summary>
	public class FdmsecommerceConnectedEventArgs : System.EventArgs {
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
	public class FdmsecommerceDisconnectedEventArgs : System.EventArgs {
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
	public class FdmsecommerceErrorEventArgs : System.EventArgs {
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
	/// Fired after the server presents its certificate to the client.
	/// </summary>
	public class FdmsecommerceSSLServerAuthenticationEventArgs : System.EventArgs {
		internal string Charset = null;
		/// <summary>
		/// The server certificate in DER format.
		/// </summary>
		public byte[] CertEncodedB {
			get { return _CertEncodedB; }
		}
		internal byte[] _CertEncodedB = null;
		/// <summary>
		/// The server certificate in DER format.
		/// </summary>
		public string CertEncoded {
			get { return PaymentGateway.ByteStringConverter.BytesToString(CertEncodedB, Charset); }
		}
		/// <summary>
		/// The subject of the certificate.
		/// </summary>
		public string CertSubject {
			get { return _CertSubject; }
		}
		internal string _CertSubject = null;
		/// <summary>
		/// The authority that issued the certificate.
		/// </summary>
		public string CertIssuer {
			get { return _CertIssuer; }
		}
		internal string _CertIssuer = null;
		/// <summary>
		/// Why the certificate could not be fully validated; empty when it was.
		/// </summary>
		public string Status {
			get { return _Status; }
		}
		internal string _Status = null;
		/// <summary>
		/// Set to true to accept the certificate and go on with the handshake.
		/// </summary>
		public bool Accept {
			get { return _Accept; }
			set { _Accept = value; }
		}
		internal bool _Accept = false;
	}

	/// <summary>
	/// Shows the progress of the secure connection.
	/// </summary>
	public class FdmsecommerceSSLStatusEventArgs : System.EventArgs {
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
	public class FdmsecommerceStatusEventArgs : System.EventArgs {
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

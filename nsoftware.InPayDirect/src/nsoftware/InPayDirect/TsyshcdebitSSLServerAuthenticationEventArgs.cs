/*
 * Passes the server certificate and its validation status to OnSSLServerAuthentication handlers;
 * Accept is the only writable member, and Tsyshcdebit copies it back into its accept array once
 * the handlers return.
 */
namespace nsoftware.InPayDirect {
	using System;

	public class TsyshcdebitSSLServerAuthenticationEventArgs : EventArgs {

		public byte[] CertEncodedB {
			get { return _CertEncodedB; }
		}

		/// <summary>
		/// Decodes the raw certificate bytes with the Charset that was set when the event was
		/// raised.
		/// </summary>
		public string CertEncoded {
			get { return PaymentGateway.ByteStringConverter.BytesToString(CertEncodedB, Charset); }
		}

		public string CertSubject {
			get { return _CertSubject; }
		}

		public string CertIssuer {
			get { return _CertIssuer; }
		}

		public string Status {
			get { return _Status; }
		}

		public bool Accept {
			get { return _Accept; }
			set { _Accept = value; }
		}

		internal string Charset = null;
		internal byte[] _CertEncodedB = null;
		internal string _CertSubject = null;
		internal string _CertIssuer = null;
		internal string _Status = null;
		internal bool _Accept = false;

		public TsyshcdebitSSLServerAuthenticationEventArgs() {}
	}
}

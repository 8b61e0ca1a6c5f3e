 /*
  * Event data for checking a server certificate: read-only certificate bytes, subject, issuer and
  * status, plus a writable Accept flag that starts false and that a handler can change.
  */
 using System;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	public class TsyshcecommerceSSLServerAuthenticationEventArgs : EventArgs {
		public byte[] CertEncodedB { get { return _CertEncodedB; } }
		/// <summary>
		/// Converts the raw certificate bytes to text on each read, using the internal Charset
		/// field.
		/// </summary>
		public string CertEncoded { get { return ByteStringConverter.BytesToString(CertEncodedB, Charset); } }


		public string CertSubject { get { return _CertSubject; } }


		public string CertIssuer { get { return _CertIssuer; } }


		public string Status { get { return _Status; } }


		public bool Accept {
			get { return _Accept; }
			set { _Accept = value; }
		}


		public TsyshcecommerceSSLServerAuthenticationEventArgs() {}

		#region Private Members

		internal string Charset = null;

		internal byte[] _CertEncodedB = null;
		internal string _CertSubject = null;
		internal string _CertIssuer = null;
		internal string _Status = null;
		internal bool _Accept = false;
		#endregion
	}
}

using System;

namespace nsoftware.InPayDirect{
	public class PtechhostsettleSSLServerAuthenticationEventArgs : System.EventArgs {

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
			// Decodes the DER bytes with Charset, so the text is only meaningful for charsets that
			// map those bytes losslessly.
			get { return PaymentGateway.ByteStringConverter.BytesToString(CertEncodedB, Charset); }
			
		}
		/// <summary>
		/// The subject of the certificate. This is the name of the resource the certificate was issued for.
		/// </summary>
		public string CertSubject {
			get { return _CertSubject; }
			
		}
		internal string _CertSubject = null;
		/// <summary>
		/// The authority that issues the certificate.
		/// </summary>
		public string CertIssuer {
			get { return _CertIssuer; }
			
		}
		internal string _CertIssuer = null;
		/// <summary>
		/// If this server certificate cannot be fully validated, this parameter will contain a message describing the problem. If the certificate is fully validated, this parameter will be empty.
		/// </summary>
		public string Status {
			get { return _Status; }
			
		}
		/// <summary>
		/// Null until set; the summary says empty means fully validated.
		/// </summary>
		internal string _Status = null;
		/// <summary>
		/// The client must set this parameter to true to accept the connection and continue with the handshake process. If Accept is false, TLS will return an error message and terminate the handshake immediately.
		/// </summary>
		public bool Accept {
			get { return _Accept; }
			// The only writable member, letting the handler's choice flow back to the handshake.
			set { _Accept = value; }
			
		}
		/// <summary>
		/// Defaults to false, so the connection is refused unless a handler sets it.
		/// </summary>
		internal bool _Accept = false;
	}
}

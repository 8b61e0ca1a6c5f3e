/*
 * Event data describing a server certificate: its encoded bytes, also decoded to a string with
 * Charset, its subject, issuer and status, and a settable Accept flag.
 */
using System;
namespace nsoftware.InPayDirect {
	public class TsysgiftcardSSLServerAuthenticationEventArgs : EventArgs {
		internal string Charset = null;
		public byte[] CertEncodedB {
			get { return _CertEncodedB;}
		}
		internal byte[] _CertEncodedB = null;

		public string CertEncoded {
			get { return PaymentGateway.ByteStringConverter.BytesToString(CertEncodedB, Charset); }
		}

		public string CertSubject {
			get { return _CertSubject;}
		}
		internal string _CertSubject = null;

		public string CertIssuer {
			get { return _CertIssuer;}
		}
		internal string _CertIssuer = null;

		public string Status {
			get { return _Status;}
		}
		internal string _Status = null;

		/// <summary>
		/// Accept is the only property with a setter, so a handler's choice is stored in _Accept,
		/// which starts false.
		/// </summary>
		public bool Accept {
			get { return _Accept;}
			set {_Accept = value;}
		}
		internal bool _Accept = false;

	}

}

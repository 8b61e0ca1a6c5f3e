using System;
using PaymentGateway;

namespace nsoftware.InPayDirect{
    public class PtechbenefitSSLServerAuthenticationEventArgs : EventArgs {

		/// <summary>
		/// The certificate supplied by the server.
		/// </summary> 

        public byte[] CertEncodedB {
			get { return _CertEncodedB; }
        }

        /// <summary>
        /// Converted from CertEncodedB on every read using Charset, so a change to the bytes shows
        /// up here without a cached copy.
        /// </summary>
        public string CertEncoded {
			get { return ByteStringConverter.BytesToString(CertEncodedB, Charset); }
		}
		/// <summary>
		/// The Subject of the certificate.
		/// </summary> 

        public string CertSubject {
			get { return _CertSubject; }
		}
		/// <summary>
		/// The Issuer of the certificate.
		/// </summary> 

        public string CertIssuer {
			get { return _CertIssuer; }
		}
		/// <summary>
		/// The status of the certificate.
		/// </summary> 

        public string Status {
			get { return _Status; }
		}
		/// <summary>
		/// Set this parameter if you wish to accept the certificate.
		/// </summary> 

        public bool Accept {
			// A handler may change this; the value left after all handlers run is the one that
			// counts.
			get { return _Accept; }
			set { _Accept = value; }
		}

		#region Private Members

		internal string Charset = null;		
		internal byte[] _CertEncodedB = null;
		internal string _CertSubject;
		internal string _CertIssuer;
		internal string _Status;
		/// <summary>
		/// Defaults to false, so the certificate stays rejected unless a handler sets Accept to
		/// true.
		/// </summary>
		internal bool _Accept = false;		

		#endregion

	}

}

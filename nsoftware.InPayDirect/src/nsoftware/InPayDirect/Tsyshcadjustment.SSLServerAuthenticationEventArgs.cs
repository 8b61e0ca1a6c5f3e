using System;

namespace nsoftware.InPayDirect {
    /// <summary>
    /// Fired after the server presents its certificate to the client.
    /// </summary>
    /// <remarks>
    ///   This event is fired after the server presents its certificate during secure connection establishment.  It is
    ///   recommended that the users inspect the certificate and make sure that it is valid.
	///   <para></para>
	///   The accept variable indicates whether the client should continue with connection establishment.  If the variable is set 
	///   to false (default), the connection will be terminated.  If the user has accepted the certificate, 
	///   the variable should be set to true before the event handler returns.
    ///   <para></para>
    ///   Status is a text description of the validation result. It will be empty when the certificate is valid, and contain 
    ///   an error message when the certificate has been deemed invalid.
    /// </remarks>
    public class TsyshcadjustmentSSLServerAuthenticationEventArgs : System.EventArgs {
        /// <summary>
        /// Returns a fresh copy on every read, so a handler that edits the array cannot change the
        /// certificate bytes held by the event.
        /// </summary>
        public byte[] CertEncoded { 
		    get {
                // Throws if the encoded certificate was never assigned, because the copy reads
                // _CertEncodedB.Length with no null check.
                byte[] s = new byte[_CertEncodedB.Length];
                Array.Copy(_CertEncodedB, 0, s, 0, _CertEncodedB.Length);
                return s;
            }
        }

        public string CertSubject { get { return _CertSubject; } }

        public string CertIssuer { get { return _CertIssuer; } }

        public string Status { get { return _Status; } }

        /// <summary>
        /// Accept is the only writable member; its value is copied back to the caller's flag after
        /// the handler returns.
        /// </summary>
        public bool Accept { 
		    get { return _Accept; }
		    set { _Accept =  value; }
        }

        internal string Charset = null;
        internal byte[] _CertEncodedB;
        internal string _CertSubject = null;
        internal string _CertIssuer = null;
        internal string _Status = null;
        /// <summary>
        /// Defaults to false, so the connection is refused unless a handler or the incoming flag
        /// sets it to true.
        /// </summary>
        internal bool _Accept = false;
 

        public TsyshcadjustmentSSLServerAuthenticationEventArgs() { }
    }
}

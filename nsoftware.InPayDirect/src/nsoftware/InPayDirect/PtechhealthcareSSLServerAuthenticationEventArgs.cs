/*
 * Gives an event handler a server certificate's encoded bytes, the same bytes decoded as text
 * through Charset, and its subject, issuer and status string. Accept is the only settable member,
 * so it is where the handler records its decision; it starts as false.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using PaymentGateway;

namespace nsoftware.InPayDirect { 
	public class PtechhealthcareSSLServerAuthenticationEventArgs : System.EventArgs
		{
		public byte[] CertEncodedB {
			get {return _CertEncodedB;}
		}
		public string CertEncoded {
			get {return ByteStringConverter.BytesToString(CertEncodedB, Charset);}
		}
		public string CertSubject {
			get {return _CertSubject;}
		}
		public string CertIssuer {
			get {return _CertIssuer;}
		}
		public string Status {
			get {return _Status;}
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
		}
	}

using System;

namespace nsoftware.InPayDirect{
	///	<summary>Fired when a TLS handshake successfully completes and the server's certificate is fully validated.  
	/// The certificate's subject is represented as a string in the 'CertSubject' parameter. The Accept flag allows 
	/// the user to accept or decline the connection based on the certificate.
	/// </summary>
	public class TsysretailSSLServerAuthenticationEventArgs : EventArgs {

		///	<summary>The server's certificate, Base64 encoded.</summary>
		///	<remarks>
		///	This field contains the server's certificate. The field is available until the event handler 
		///	returns.
		///	</remarks>
		public byte[] CertEncodedB { get { return _CertEncodedB; } }
		/// <summary>
		/// Decodes the raw certificate bytes with Charset on every read.
		/// </summary>
		public string CertEncoded { get { return PaymentGateway.ByteStringConverter.BytesToString(CertEncodedB, Charset); } }
		/// <summary>
		/// Only valid until the event handler returns. Copy it if it is needed afterwards.
		/// </summary>
		internal byte[] _CertEncodedB = null;
		///	<summary>The server's certificate subject.</summary>
		///	<remarks>
		///	This field contains the server's certificate subject. It is available until the event handler ret
		///	urns.
		///	</remarks>
		public string CertSubject { get { return _CertSubject; } }
		/// <summary>
		/// Like the other certificate fields, this is only valid while the handler is running.
		/// </summary>
		internal string _CertSubject = null;
		///	<summary>The server's certificate issuer.</summary>
		///	<remarks>
		///	This field contains the server's certificate issuer. It is available until the event handler retu
		///	rns.
		///	</remarks>
		public string CertIssuer { get { return _CertIssuer; } }
		internal string _CertIssuer = null;
		///	<summary>The status of the connection.</summary> 
		///	<remarks>
		///	This field describes the status of the connection.  If the connection is proceeding normally, t
		///	his field may contain informational text such as "OK".  If a problem is encountered, this field
		///	may contain a description of the problem.
		///	</remarks>
		public string Status { get { return _Status; } }
		/// <summary>
		/// Text such as "OK" when the connection is normal; otherwise a description of the problem
		/// found.
		/// </summary>
		internal string _Status = null;
		///	<summary>Parameter that allows user to accept or decline the connection.</summary>
		///	<remarks>If the component cannot determine if a given certificate should automatically be accepted, 
		///	the component fires this event.  Use this event to make 
		///	a decision to accept or decline the connection based on the server certificate.  
		///	
		/// CertSubject, CertIssuer, and Status are to be used as indicators in determining if the  
		/// server should be authenticated.
		/// 
		///	If the connection is acceptable, and processing should continue without interruption, set Accept to 
		///	true before returning from your implementation of this event.
		///	For server authentication to succeed, you must set Accept to true in your implementation of
		///	 this event.
		///	</remarks>
		public bool Accept { get { return _Accept; } set { _Accept = value; } }
		/// <summary>
		/// Defaults to false, so the certificate is declined unless a handler explicitly sets
		/// Accept to true before returning.
		/// </summary>
		internal bool _Accept = false;

		/// <summary>
		/// Sets the encoding used when CertEncoded is read.
		/// </summary>
		internal string Charset = null;
	}
}

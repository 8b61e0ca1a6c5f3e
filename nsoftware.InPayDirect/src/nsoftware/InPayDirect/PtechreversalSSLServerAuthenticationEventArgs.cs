/*
 * Event data describing a server certificate during SSL negotiation; handlers read its encoded
 * form, subject, issuer and status and may set Accept.
 */
using System;

namespace nsoftware.InPayDirect {
  using PaymentGateway;

public class PtechreversalSSLServerAuthenticationEventArgs : EventArgs {

  internal String Charset = null;

  public byte[] CertEncodedB { get {return _CertEncodedB;} }
  internal byte[] _CertEncodedB = null;

  public String CertEncoded { get { return ByteStringConverter.BytesToString(CertEncodedB, Charset); } }

  public String CertSubject { get { return _CertSubject; } }
  internal String _CertSubject = null;

  public String CertIssuer { get { return _CertIssuer; } }
  internal String _CertIssuer = null;

  public String Status { get { return _Status; } }
  internal String _Status = null;

  /// <summary>
  /// The only writable member, starting false; handlers set it to report their verdict.
  /// </summary>
  public bool Accept { get { return _Accept; } set { _Accept = value; } }
  internal bool _Accept = false;

  public PtechreversalSSLServerAuthenticationEventArgs() {
  }


}
}

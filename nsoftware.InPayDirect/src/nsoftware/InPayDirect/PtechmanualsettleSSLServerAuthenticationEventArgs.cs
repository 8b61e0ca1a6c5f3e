/*
 * Carries a server certificate's encoded bytes, subject, issuer and status to a handler, which can
 * set Accept.
 */
using System;

namespace nsoftware.InPayDirect{

public class PtechmanualsettleSSLServerAuthenticationEventArgs : EventArgs
{
  public byte[] CertEncodedB
  {
    get { return _CertEncodedB; }
  }
  public string CertEncoded
  {
    // Decodes the bytes with Charset again on each read.
    get { return (PaymentGateway.ByteStringConverter.BytesToString(CertEncodedB , Charset)); }
  }

  public string CertSubject
  {
    get { return _CertSubject; }
  }

  public string CertIssuer
  {
    get { return _CertIssuer; }
  }

  public string Status
  {
    get { return _Status; }
  }

  public bool Accept
  {
    get { return _Accept; }
    set { _Accept = value; }
  }

  internal string Charset = null;
  internal byte[] _CertEncodedB = null;
  internal string _CertSubject = null;
  internal string _CertIssuer = null;
  internal string _Status = null;
  /// <summary>
  /// Stays false unless a handler sets Accept to true.
  /// </summary>
  internal bool _Accept = false;
}

}

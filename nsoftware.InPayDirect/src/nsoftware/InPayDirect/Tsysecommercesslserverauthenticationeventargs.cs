/*
 * Describes a server certificate for an SSL authentication decision: its encoded bytes (also
 * decoded to text through Charset), subject, issuer and status are all read-only.
 */
namespace nsoftware.InPayDirect {
  using System;
  public class TsysecommerceSSLServerAuthenticationEventArgs: EventArgs {
    internal string Charset = null;

    internal byte[] _CertEncodedB = null;
    public byte[] CertEncodedB { get { return _CertEncodedB; } }
    public string CertEncoded { get { return PaymentGateway.ByteStringConverter.BytesToString(CertEncodedB, Charset); } }
    internal string _CertSubject = null;
    public string CertSubject { get { return _CertSubject; } }
    internal string _CertIssuer = null;
    public string CertIssuer { get { return _CertIssuer; } }
    internal string _Status = null;
    public string Status { get { return _Status; } }
    /// <summary>
    /// This is the only writable member, and it starts false, so a handler has to set it to true to
    /// signal acceptance.
    /// </summary>
    internal bool _Accept = false;
    public bool Accept { get { return _Accept; } set { _Accept = value; } }
  }
}

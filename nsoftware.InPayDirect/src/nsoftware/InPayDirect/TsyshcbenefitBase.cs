using System;
using System.ComponentModel;
using System.Windows.Forms;
using PaymentGateway;

namespace nsoftware.InPayDirect {
  /// <summary>
    ///   The event args class for the Error event of Tsyshcbenefit.
  /// </summary>
  public class TsyshcbenefitErrorEventArgs : EventArgs {

    /// <summary>
    /// Charset is set by the firing component and controls how byte data is decoded into strings.
    /// </summary>
    internal string Charset = null;
    public int ErrorCode { get { return _ErrorCode; } }
    internal int _ErrorCode = 0;

    public string Description { get { return _Description; } }
    internal string _Description = null;


    public TsyshcbenefitErrorEventArgs() {}
  }

  /// <summary>
    ///   The event args class for the SSLServerAuthentication event of Tsyshcbenefit.
  /// </summary>
  public class TsyshcbenefitSSLServerAuthenticationEventArgs : EventArgs {

    internal string Charset = null;
    public byte[] CertEncodedB { get { return _CertEncodedB; } }
    internal byte[] _CertEncodedB = null;

    /// <summary>
    /// Decodes the raw certificate bytes using the charset that the engine supplied when raising
    /// the event.
    /// </summary>
    public string CertEncoded { get { return ByteStringConverter.BytesToString(CertEncodedB, Charset); } }
    public string CertSubject { get { return _CertSubject; } }
    internal string _CertSubject = null;

    public string CertIssuer { get { return _CertIssuer; } }
    internal string _CertIssuer = null;

    public string Status { get { return _Status; } }
    internal string _Status = null;

    /// <summary>
    /// This is the only writable member, and its value is copied back to the engine after the
    /// handler returns.
    /// </summary>
    public bool Accept { get { return _Accept; } set { _Accept = value; } }
    internal bool _Accept = false;


    public TsyshcbenefitSSLServerAuthenticationEventArgs() {}
  }

  /// <summary>
    ///   The event args class for the SSLStatus event of Tsyshcbenefit.
  /// </summary>
  public class TsyshcbenefitSSLStatusEventArgs : EventArgs {

    internal string Charset = null;
    public string Message { get { return _Message; } }
    internal string _Message = null;


    public TsyshcbenefitSSLStatusEventArgs() {}
  }
}

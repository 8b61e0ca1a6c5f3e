/*
 * Carries a server certificate's details and status for SSL server authentication. Fields are set
 * only inside the assembly, and the handler may set Accept.
 */
using System;
using PaymentGateway;
namespace nsoftware.InPayDirect{
  public class PtechecommerceSSLServerAuthenticationEventArgs : EventArgs {
    public byte[] CertEncodedB {
      get {
        return _CertEncodedB;
      }
    }
    internal string Charset = null;
    
    internal byte[] _CertEncodedB = null;
    
    public string CertEncoded {
      get {
        // Builds the text form on each read by converting the raw certificate bytes with Charset.
        return ByteStringConverter.BytesToString(CertEncodedB, Charset);
      }
    }
    internal string _CertSubject = null;
    
    
    public string CertSubject {
      get {
        return _CertSubject;
      }
    }
    internal string _CertIssuer = null;
    
    
    public string CertIssuer {
      get {
        return _CertIssuer;
      }
    }
    internal string _Status = null;
    
    
    public string Status {
      get {
        return _Status;
      }
    }
    /// <summary>
    /// Starts false, so the certificate is refused unless a handler sets Accept.
    /// </summary>
    internal bool _Accept = false;
    
    
    public bool Accept {
      get {
        return _Accept;
      }
      set {
        _Accept = value;
      }
    }
    
  }
  
}

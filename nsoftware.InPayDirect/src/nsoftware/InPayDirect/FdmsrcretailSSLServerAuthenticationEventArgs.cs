/*
 * Hands a server certificate's encoded bytes, subject, issuer and a status string to an event
 * handler. CertEncoded decodes the bytes with Charset on each read.
 */
using System;

namespace nsoftware.InPayDirect {
  public class FdmsrcretailSSLServerAuthenticationEventArgs : EventArgs  {
    #region Properties
    public byte[] CertEncodedB { get { return this._CertEncodedB; } }
    public string CertEncoded { get { return PaymentGateway.ByteStringConverter.BytesToString(CertEncodedB, Charset); } }
    public string CertSubject { get { return this._CertSubject; } }
    public string CertIssuer { get { return this._CertIssuer; } }
    public string Status { get { return this._Status; } }
    /// <summary>
    /// Accept is the only writable member, so it is how a handler reports its decision on the
    /// certificate; it starts false.
    /// </summary>
    public bool Accept { get { return this._Accept; } set { this._Accept = value; } }
    #endregion
    
    #region Private Members
    internal string Charset = null;
    internal byte[] _CertEncodedB = null;
    internal string _CertSubject = null;
    internal string _CertIssuer = null;
    internal string _Status = null;
    internal bool _Accept = false;
    #endregion
  }
}

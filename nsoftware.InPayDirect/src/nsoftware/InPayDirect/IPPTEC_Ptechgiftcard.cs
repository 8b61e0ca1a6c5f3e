/*
 * Event argument classes for a gift card payment component, covering data packets sent and
 * received, errors, server certificate checks during TLS, and TLS status messages. Values sit in
 * internal fields that code in this assembly fills, and handlers read them through read-only
 * properties. Accept is the one property a handler can set. Byte-array properties have string
 * counterparts decoded through ByteStringConverter with each class's Charset field.
 */
namespace nsoftware.InPayDirect {
  using System;
  using System.ComponentModel;
  
  #region Event Arg Classes

  public class PtechgiftcardDataPacketInEventArgs : EventArgs {
    /// <summary>
    /// Set internally and passed to BytesToString when DataPacket is read.
    /// </summary>
    internal string Charset = null;
    public byte[] DataPacketB {
        get { return _DataPacketB; }
    }
    internal byte[] _DataPacketB = null;
    public string DataPacket {
        // Decoded on every read rather than cached, so it follows the current DataPacketB and
        // Charset.
        get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); }
    }
  }

  public class PtechgiftcardDataPacketOutEventArgs : EventArgs {
    internal string Charset = null;
    public byte[] DataPacketB {
        get { return _DataPacketB; }
    }
    internal byte[] _DataPacketB = null;
    public string DataPacket {
        get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); }
    }
  }

  public class PtechgiftcardErrorEventArgs : EventArgs {
    internal string Charset = null;
    public int ErrorCode {
        get { return _ErrorCode; }
    }
    internal int _ErrorCode = 0;
    public string Description {
        get { return _Description; }
    }
    internal string _Description = null;
  }

  public class PtechgiftcardSSLServerAuthenticationEventArgs : EventArgs {
    internal string Charset = null;
    public byte[] CertEncodedB {
        get { return _CertEncodedB; }
    }
    internal byte[] _CertEncodedB = null;
    /// <summary>
    /// Text form of the same bytes as CertEncodedB, decoded with Charset.
    /// </summary>
    public string CertEncoded {
        get { return PaymentGateway.ByteStringConverter.BytesToString(CertEncodedB, Charset); }
    }
    public string CertSubject {
        get { return _CertSubject; }
    }
    internal string _CertSubject = null;
    public string CertIssuer {
        get { return _CertIssuer; }
    }
    internal string _CertIssuer = null;
    public string Status {
        get { return _Status; }
    }
    internal string _Status = null;
    /// <summary>
    /// Starts false; a handler sets it to true to accept the server certificate being checked.
    /// </summary>
    public bool Accept {
        get { return _Accept; }
        set { _Accept = value; }
    }
    internal bool _Accept = false;
  }

  public class PtechgiftcardSSLStatusEventArgs : EventArgs {
    internal string Charset = null;
    public string Message {
        get { return _Message; }
    }
    internal string _Message = null;
  }

  #endregion

} // InPayDirect namespace

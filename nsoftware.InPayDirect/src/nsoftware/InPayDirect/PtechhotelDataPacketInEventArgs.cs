using System;
using PaymentGateway;

namespace nsoftware.InPayDirect {
  /// <summary>The arguments to the <c>DataPacketIn</c> event of <c>Ptechhotel</c>.</summary>
  public class PtechhotelDataPacketInEventArgs : EventArgs {
    /// <summary>This field contains the packet in binary format.</summary>
    public byte[] DataPacketB {
      get {
        return _DataPacketB;
      }
    }

    /// <summary>This field contains the packet as a string.</summary>
    public string DataPacket {
      get {
        // Decoded with Charset on every read; a null DataPacketB is passed to the converter
        // unchanged.
        return ByteStringConverter.BytesToString(DataPacketB, Charset);
      }
    }

    /// <summary>
    /// Charset and the backing fields are internal, so only the component fills them before raising
    /// the event.
    /// </summary>
    internal string Charset = null;
    internal byte[] _DataPacketB = null;
  }

  /// <summary>The arguments to the <c>DataPacketOut</c> event of <c>Ptechhotel</c>.</summary>
  public class PtechhotelDataPacketOutEventArgs : EventArgs {
    /// <summary>This field contains the packet in binary format.</summary>
    public byte[] DataPacketB {
      get {
        return _DataPacketB;
      }
    }

    /// <summary>This field contains the packet as a string.</summary>
    public string DataPacket {
      get {
        // Same decoding as the incoming packet, with this instance's own Charset.
        return ByteStringConverter.BytesToString(DataPacketB, Charset);
      }
    }

    internal string Charset = null;
    internal byte[] _DataPacketB = null;
  }

  /// <summary>The arguments to the <c>Error</c> event of <c>Ptechhotel</c>.</summary>
  public class PtechhotelErrorEventArgs : EventArgs {
    /// <summary>The error code.</summary>
    public int ErrorCode {
      get {
        return _ErrorCode;
      }
    }

    /// <summary>A description of the error.</summary>
    public string Description {
      get {
        return _Description;
      }
    }

    /// <summary>
    /// Charset is kept here even though neither ErrorCode nor Description reads it.
    /// </summary>
    internal string Charset = null;
    internal int _ErrorCode = 0;
    internal string _Description = null;
  }

  /// <summary>The arguments to the <c>SSLServerAuthentication</c> event of <c>Ptechhotel</c>.</summary>
  public class PtechhotelSSLServerAuthenticationEventArgs : EventArgs {
    /// <summary>The certificate to be accepted or rejected.</summary>
    public byte[] CertEncodedB {
      get {
        return _CertEncodedB;
      }
    }

    /// <summary>The certificate to be accepted or rejected.</summary>
    public string CertEncoded {
      get {
        // Decodes the same bytes as CertEncodedB, so both forms describe one certificate.
        return ByteStringConverter.BytesToString(CertEncodedB, Charset);
      }
    }

    /// <summary>The subject of the certificate.</summary>
    public string CertSubject {
      get {
        return _CertSubject;
      }
    }

    /// <summary>The issuer of the certificate.</summary>
    public string CertIssuer {
      get {
        return _CertIssuer;
      }
    }

    /// <summary>The status of the certificate.</summary>
    public string Status {
      get {
        return _Status;
      }
    }

    /// <summary>The authentication action to perform.</summary>
    public bool Accept {
      get {
        return _Accept;
      }

      set {
        _Accept = value;
      }
    }

    internal string Charset = null;
    internal byte[] _CertEncodedB = null;
    internal string _CertSubject = null;
    internal string _CertIssuer = null;
    internal string _Status = null;
    /// <summary>
    /// Starts false, so a handler that leaves Accept alone rejects the certificate.
    /// </summary>
    internal bool _Accept = false;
  }

  /// <summary>The arguments to the <c>SSLStatus</c> event of <c>Ptechhotel</c>.</summary>
  public class PtechhotelSSLStatusEventArgs : EventArgs {
    /// <summary>A message describing the SSL status.</summary>
    public string Message {
      get {
        return _Message;
      }
    }

    internal string Charset = null;
    internal string _Message = null;
  }
}

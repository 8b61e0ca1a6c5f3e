/*
 * Defines the event-argument classes for connection, disconnection, error, TLS server-certificate
 * checks and status messages. Each value sits in an internal field that only code in the same
 * assembly can fill, and is exposed through a read-only property. The one exception is Accept,
 * which a handler can also set. Every class carries a public Charset field that defaults to
 * "us-ascii".
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using nsoftware.InPayDirect;

namespace nsoftware.InPayDirect {
	// Event arguments
  public class FdmsbenefitConnectedEventArgs : EventArgs {
    public FdmsbenefitConnectedEventArgs() {}

    internal int _StatusCode;
    public int StatusCode {
      get {
        return _StatusCode;
      }
    }

    internal string _Description;
    public string Description {
      get {
        return _Description;
      }
    }

	/// <summary>
	/// Nothing in this class reads Charset; only the certificate arguments use it to decode bytes.
	/// </summary>
	public string Charset = "us-ascii";
  }

  public class FdmsbenefitDisconnectedEventArgs : EventArgs {
    public FdmsbenefitDisconnectedEventArgs() {}

    internal int _StatusCode;
    public int StatusCode {
      get {
        return _StatusCode;
      }
    }

    internal string _Description;
    public string Description {
      get {
        return _Description;
      }
    }

	public string Charset = "us-ascii";
  }

  public class FdmsbenefitErrorEventArgs : EventArgs {
    public FdmsbenefitErrorEventArgs() {}
    /// <summary>
    /// Lets the error arguments be built in one call, unlike the other classes, whose fields must
    /// be assigned one by one after construction.
    /// </summary>
    public FdmsbenefitErrorEventArgs(int errorCode, string description) {
      _ErrorCode = errorCode;
      _Description = description;
    }

    internal int _ErrorCode;
    public int ErrorCode {
      get {
        return _ErrorCode;
      }
    }

    internal string _Description;
    public string Description {
      get {
        return _Description;
      }
    }
	public string Charset = "us-ascii";
  }

  public class FdmsbenefitSSLServerAuthenticationEventArgs : EventArgs {
    public FdmsbenefitSSLServerAuthenticationEventArgs() {}

    /// <summary>
    /// The raw certificate bytes are the only stored form. CertEncoded decodes them again on every
    /// read using the current Charset, so changing Charset before reading changes the returned
    /// text.
    /// </summary>
    internal byte[] _CertEncodedB;
    private string _CertEncoded {
      get {
        return PaymentGateway.ByteStringConverter.BytesToString(_CertEncodedB, Charset);
      }
    }
    public string CertEncoded {
      get {
        return this._CertEncoded;
      }
    }

    public byte[] CertEncodedB {
      get {
        return _CertEncodedB;
      }
    }

    internal string _CertSubject;
    public string CertSubject {
      get {
        return _CertSubject;
      }
    }

    internal string _CertIssuer;
    public string CertIssuer {
      get {
        return _CertIssuer;
      }
    }

    internal string _Status;
    public string Status {
      get {
        return _Status;
      }
    }

    /// <summary>
    /// This is the only property with a setter, so it is the one value a handler can write back
    /// into the arguments. It is false after the parameterless constructor.
    /// </summary>
    internal bool _Accept;
    public bool Accept {
      get {
        return _Accept;
      }
      set {
        _Accept = value;
      }
    }

	public string Charset = "us-ascii";
  }

  public class FdmsbenefitSSLStatusEventArgs : EventArgs {
    public FdmsbenefitSSLStatusEventArgs() {}

    internal string _Message;
    public string Message {
      get {
        return _Message;
      }
    }

	public string Charset = "us-ascii";
  }

  public class FdmsbenefitStatusEventArgs : EventArgs {
    public FdmsbenefitStatusEventArgs() {}

    internal string _Message;
    public string Message {
      get {
        return _Message;
      }
    }

	public string Charset = "us-ascii";
  }

}

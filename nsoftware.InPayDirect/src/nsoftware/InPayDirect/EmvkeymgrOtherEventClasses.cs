/*
 * Defines one argument class per Emvkeymgr event, filled by the component's matching Fire method.
 * Constructors and backing fields are internal, so only code in this assembly can create or fill
 * them. Public callers can change only Accept and Charset.
 */
#region Using directives
using System;
using System.ComponentModel;
using System.Drawing.Design;
#endregion

namespace nsoftware.InPayDirect {
  public class EmvkeymgrConnectedEventArgs : EventArgs {
    public int StatusCode { get { return _StatusCode; } }
    internal int _StatusCode;

    public string Description { get { return _Description; } }
    internal string _Description;

    /// <summary>
    /// Not set by the constructor, so it stays null unless the component assigns it; error args
    /// built for failing handlers never get one.
    /// </summary>
    public string Charset { get { return _Charset; } set { _Charset = value; } }
    internal string _Charset;

    #region Constructors & Destructors

    internal EmvkeymgrConnectedEventArgs() : base() {
      this._StatusCode = 0;
      this._Description = "";
    }

    #endregion
  }

  public class EmvkeymgrDataPacketInEventArgs : EventArgs {
    /// <summary>
    /// Returns the stored array itself, so a handler that changes its bytes changes them for every
    /// later handler of the same event.
    /// </summary>
    public byte[] DataPacket { get { return _DataPacketB; } }
    internal byte[] _DataPacketB;

    public string Charset { get { return _Charset; } set { _Charset = value; } }
    internal string _Charset;

    #region Constructors & Destructors

    internal EmvkeymgrDataPacketInEventArgs() : base() {
      this._DataPacketB = null;
    }

    #endregion
  }

  public class EmvkeymgrDataPacketOutEventArgs : EventArgs {
    /// <summary>
    /// Same sharing rule as incoming packets: handlers get the caller's array, not a copy.
    /// </summary>
    public byte[] DataPacket { get { return _DataPacketB; } }
    internal byte[] _DataPacketB;

    public string Charset { get { return _Charset; } set { _Charset = value; } }
    internal string _Charset;

    #region Constructors & Destructors

    internal EmvkeymgrDataPacketOutEventArgs() : base() {
      this._DataPacketB = null;
    }

    #endregion
  }

  public class EmvkeymgrDisconnectedEventArgs : EventArgs {
    public int StatusCode { get { return _StatusCode; } }
    internal int _StatusCode;

    public string Description { get { return _Description; } }
    internal string _Description;

    public string Charset { get { return _Charset; } set { _Charset = value; } }
    internal string _Charset;

    #region Constructors & Destructors

    internal EmvkeymgrDisconnectedEventArgs() : base() {
      this._StatusCode = 0;
      this._Description = "";
    }

    #endregion
  }

  public class EmvkeymgrErrorEventArgs : EventArgs {
    public int ErrorCode { get { return _ErrorCode; } }
    internal int _ErrorCode;

    public string Description { get { return _Description; } }
    internal string _Description;

    public string Charset { get { return _Charset; } set { _Charset = value; } }
    internal string _Charset;

    #region Constructors & Destructors

    internal EmvkeymgrErrorEventArgs() : base() {
      this._ErrorCode = 0;
      this._Description = "";
    }

    #endregion
  }

  public class EmvkeymgrSSLServerAuthenticationEventArgs : EventArgs {
    public byte[] CertEncoded { get { return _CertEncodedB; } }
    internal byte[] _CertEncodedB;

    public string CertSubject { get { return _CertSubject; } }
    internal string _CertSubject;

    public string CertIssuer { get { return _CertIssuer; } }
    internal string _CertIssuer;

    public string Status { get { return _Status; } }
    internal string _Status;

    /// <summary>
    /// The only value the component reads back after handlers run; its final state is returned to
    /// the caller.
    /// </summary>
    public bool Accept { get { return _Accept; } set { _Accept = value; } }
    internal bool _Accept;

    public string Charset { get { return _Charset; } set { _Charset = value; } }
    internal string _Charset;

    #region Constructors & Destructors

    internal EmvkeymgrSSLServerAuthenticationEventArgs() : base() {
      this._CertEncodedB = null;
      this._CertSubject = "";
      this._CertIssuer = "";
      this._Status = "";
      // This true default is replaced by the caller's accept[0] before any handler sees the args.
      this._Accept = true;
    }

    #endregion
  }

  public class EmvkeymgrSSLStatusEventArgs : EventArgs {
    public string Message { get { return _Message; } }
    internal string _Message;

    public string Charset { get { return _Charset; } set { _Charset = value; } }
    internal string _Charset;

    #region Constructors & Destructors

    internal EmvkeymgrSSLStatusEventArgs() : base() {
      // Message defaults to "" and is replaced with the status text before handlers run.
      this._Message = "";
    }

    #endregion
  }

  public class EmvkeymgrStatusEventArgs : EventArgs {
    public string Message { get { return _Message; } }
    internal string _Message;

    public string Charset { get { return _Charset; } set { _Charset = value; } }
    internal string _Charset;

    #region Constructors & Destructors

    internal EmvkeymgrStatusEventArgs() : base() {
      this._Message = "";
    }

    #endregion
  }
}

/*
 * Argument classes for the Fdmsomahabatchmgr component's events, covering connection changes,
 * outgoing packets, errors, revision inquiries, specific polls, TLS server certificate checks and
 * status messages. The component fills each class through its internal fields before raising the
 * event, and the public getters expose those values read-only. Three members have setters:
 * RevisionNumbers, Aggregate and Accept, so a handler writes its reply into the args and the
 * component reads it after the handler returns. Byte-valued members come with a string twin that
 * decodes the bytes using the Charset the component copied in. Fields the component leaves unset
 * keep their defaults of 0, null or false.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;

namespace nsoftware.InPayDirect {
  public class FdmsomahabatchmgrConnectedEventArgs : System.EventArgs {
    internal string Charset = null;
    /// <summary>
    /// Stays 0 unless the component assigns a status when raising the event.
    /// </summary>
    internal int _StatusCode = 0;
    internal string _Description = null;
    public int StatusCode {
      get { return _StatusCode; }
    }

    public string Description {
      get { return _Description; }
    }

  }


  public class FdmsomahabatchmgrDataPacketOutEventArgs : System.EventArgs {
    internal string Charset = null;
    /// <summary>
    /// Raw outgoing bytes; DataPacket below gives the same content as text.
    /// </summary>
    internal byte[] _DataPacketB = null;
    public byte[] DataPacketB {
      get { return _DataPacketB; }
    }

    public string DataPacket {
      get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); }
    }

  }


  public class FdmsomahabatchmgrDisconnectedEventArgs : System.EventArgs {
    internal string Charset = null;
    internal int _StatusCode = 0;
    internal string _Description = null;
    public int StatusCode {
      get { return _StatusCode; }
    }

    public string Description {
      get { return _Description; }
    }

  }


  public class FdmsomahabatchmgrErrorEventArgs : System.EventArgs {
    internal string Charset = null;
    internal int _ErrorCode = 0;
    internal string _Description = null;
    public int ErrorCode {
      get { return _ErrorCode; }
    }

    public string Description {
      get { return _Description; }
    }

  }


  public class FdmsomahabatchmgrRevisionInquiryEventArgs : System.EventArgs {
    internal string Charset = null;
    internal int _StartTransactionNumber = 0;
    /// <summary>
    /// Handler reply: whatever string is set here is what the component sees after the event
    /// returns; if no handler sets it, it stays null.
    /// </summary>
    internal string _RevisionNumbers = null;
    public int StartTransactionNumber {
      get { return _StartTransactionNumber; }
    }

    public string RevisionNumbers {
      get { return _RevisionNumbers; }
      set { _RevisionNumbers = value; }
    }

  }


  public class FdmsomahabatchmgrSpecificPollEventArgs : System.EventArgs {
    internal string Charset = null;
    internal int _TransactionNumber = 0;
    /// <summary>
    /// Set by the handler as the reply to the poll for TransactionNumber; it stays null when left
    /// unset.
    /// </summary>
    internal string _Aggregate = null;
    public int TransactionNumber {
      get { return _TransactionNumber; }
    }

    public string Aggregate {
      get { return _Aggregate; }
      set { _Aggregate = value; }
    }

  }


  public class FdmsomahabatchmgrSSLServerAuthenticationEventArgs : System.EventArgs {
    internal string Charset = null;
    internal byte[] _CertEncodedB = null;
    internal string _CertSubject = null;
    internal string _CertIssuer = null;
    internal string _Status = null;
    /// <summary>
    /// Starts false, so unless a handler sets Accept to true the certificate is reported back as
    /// not accepted.
    /// </summary>
    internal bool _Accept = false;
    public byte[] CertEncodedB {
      get { return _CertEncodedB; }
    }

    public string CertEncoded {
      // Text form of the encoded certificate, decoded with Charset on each read.
      get { return PaymentGateway.ByteStringConverter.BytesToString(CertEncodedB, Charset); }
    }

    public string CertSubject {
      get { return _CertSubject; }
    }

    public string CertIssuer {
      get { return _CertIssuer; }
    }

    public string Status {
      get { return _Status; }
    }

    public bool Accept {
      get { return _Accept; }
      set { _Accept = value; }
    }

  }


  public class FdmsomahabatchmgrSSLStatusEventArgs : System.EventArgs {
    internal string Charset = null;
    internal string _Message = null;
    public string Message {
      get { return _Message; }
    }

  }


  public class FdmsomahabatchmgrStatusEventArgs : System.EventArgs {
    internal string Charset = null;
    internal string _Message = null;
    public string Message {
      get { return _Message; }
    }

  }
}

/*
 * Holds the event argument classes raised by the Ptechcanadiandebit component. The component fills
 * them through internal fields, and handlers read them through getters. Byte payloads are also
 * offered as strings, decoded on every read with PaymentGateway.ByteStringConverter and the
 * instance's Charset, which stays null unless set internally. The only property a handler can
 * write is Accept in the SSL server authentication arguments.
 */
using System;

namespace nsoftware.InPayDirect {
    public class PtechcanadiandebitDataPacketInEventArgs : EventArgs {

      internal string Charset = null;
      internal byte[] _DataPacketB = null;
      public byte[] DataPacketB { 
        get { return _DataPacketB; }
      }
      public string DataPacket { 
        // Decodes anew on each access, so repeated reads convert the bytes again.
        get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); }
      }
    }

    public class PtechcanadiandebitDataPacketOutEventArgs : EventArgs {

      internal string Charset = null;
      internal byte[] _DataPacketB = null;
      public byte[] DataPacketB { 
        get { return _DataPacketB; }
      }
      public string DataPacket { 
        get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); }
      }
    }

    public class PtechcanadiandebitErrorEventArgs : EventArgs {

      internal string Charset = null;
      /// <summary>
      /// Stays 0 until the component assigns an error code.
      /// </summary>
      internal int _ErrorCode = 0;
      public int ErrorCode { 
        get { return _ErrorCode; }
      }
      internal string _Description = null;
      public string Description { 
        get { return _Description; }
      }
    }

    public class PtechcanadiandebitSSLServerAuthenticationEventArgs : EventArgs {

      internal string Charset = null;
      internal byte[] _CertEncodedB = null;
      public byte[] CertEncodedB { 
        get { return _CertEncodedB; }
      }
      public string CertEncoded { 
        // Decodes the certificate bytes with Charset on each read.
        get { return PaymentGateway.ByteStringConverter.BytesToString(CertEncodedB, Charset); }
      }
      internal string _CertSubject = null;
      public string CertSubject { 
        get { return _CertSubject; }
      }
      internal string _CertIssuer = null;
      public string CertIssuer { 
        get { return _CertIssuer; }
      }
      internal string _Status = null;
      public string Status { 
        get { return _Status; }
      }
      /// <summary>
      /// Starts false, so the value stays false unless a handler sets it to true.
      /// </summary>
      internal bool _Accept = false;
      public bool Accept { 
        set { _Accept = value; }

        get { return _Accept; }

      }
    }

    public class PtechcanadiandebitSSLStatusEventArgs : EventArgs {

      internal string Charset = null;
      internal string _Message = null;
      public string Message { 
        get { return _Message; }
      }
    }
}

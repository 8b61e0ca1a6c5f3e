/*
 * Event argument classes for Tsysterminalmgr, covering packets going in, packets going out, and a
 * server certificate check during SSL. Each class keeps its raw bytes and strings in internal
 * fields that the assembly fills in. String views are decoded from those bytes through
 * ByteStringConverter, using the internal Charset, each time they are read.
 */
using System;
namespace nsoftware.InPayDirect {
    public class TsysterminalmgrDataPacketInEventArgs : EventArgs {
    
      internal string Charset = null;
      public byte[] DataPacketB {
        get { return _DataPacketB; }
      }
      
      /// <summary>
      /// Holds the raw packet bytes that DataPacket decodes on each read.
      /// </summary>
      internal byte[] _DataPacketB = null;
    
      public string DataPacket {
        get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); }
      }

      public TsysterminalmgrDataPacketInEventArgs() {}
    }
    
    public class TsysterminalmgrDataPacketOutEventArgs : EventArgs {
    
      internal string Charset = null;
      public byte[] DataPacketB {
        get { return _DataPacketB; }
      }
      
      internal byte[] _DataPacketB = null;
    
      public string DataPacket {
        get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); }
      }

      public TsysterminalmgrDataPacketOutEventArgs() {}
    }
    
    public class TsysterminalmgrSSLServerAuthenticationEventArgs : EventArgs {
    
      internal string Charset = null;
      public byte[] CertEncodedB {
        get { return _CertEncodedB; }
      }
      
      internal byte[] _CertEncodedB = null;
    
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
      /// Accept is the only settable member, so it is how a handler passes a result back through
      /// _Accept.
      /// </summary>
      public bool Accept {
        get { return _Accept; }
        set { _Accept = value; }
      }
      
      /// <summary>
      /// It starts false, so a handler that never sets Accept leaves the value false.
      /// </summary>
      internal bool _Accept = false;

      public TsysterminalmgrSSLServerAuthenticationEventArgs() {}
    }
}

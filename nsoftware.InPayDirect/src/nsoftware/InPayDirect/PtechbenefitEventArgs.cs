using System;
using System.Text;
namespace nsoftware.InPayDirect {
public class PtechbenefitDataPacketInEventArgs : System.EventArgs {
        
      	/// <summary>
      	/// Each args object starts with the engine's default charset. The Fire methods then
      	/// overwrite it with the component's current charset.
      	/// </summary>
      	private String _Charset = PaymentGateway.IEngineAccess.DefaultCharset();
		public String Charset {
			get { return _Charset; }
			set { _Charset = value; }
		}
        
    /* This event provides information about incoming data as it is received. */
    public static readonly object EmptyDataPacket = new byte[]{};
    public byte[] _DataPacketB; // used for byte[] property _DataPacketB
    public byte[] DataPacketB {
        get  {
            return _DataPacketB;
        }
    }//byte[] property _DataPacketB

    public string DataPacket {
        get  {
            // A null charset falls back to the system default code page. An unknown charset name
            // makes GetEncoding throw, and a null packet makes GetString throw.
            return _Charset==null? Encoding.Default.GetString(_DataPacketB): Encoding.GetEncoding(_Charset).GetString(_DataPacketB);
        }
    }
}


public class PtechbenefitDataPacketOutEventArgs : System.EventArgs {
        
      	private String _Charset = PaymentGateway.IEngineAccess.DefaultCharset();
		public String Charset {
			get { return _Charset; }
			set { _Charset = value; }
		}
        
    /* This event provides information about data being sent as it is transmitted. */
    public static readonly object EmptyDataPacket = new byte[]{};
    public byte[] _DataPacketB; // used for byte[] property _DataPacketB
    public byte[] DataPacketB {
        get  {
            return _DataPacketB;
        }
    }//byte[] property _DataPacketB

    public string DataPacket {
        get  {
            return _Charset==null? Encoding.Default.GetString(_DataPacketB): Encoding.GetEncoding(_Charset).GetString(_DataPacketB);
        }
    }
}


public class PtechbenefitErrorEventArgs : System.EventArgs {
        
      	private String _Charset = PaymentGateway.IEngineAccess.DefaultCharset();
		public String Charset {
			get { return _Charset; }
			set { _Charset = value; }
		}
        
    /* This event provides information about exceptions that occur during data delivery. */
    internal int _ErrorCode;
    public int ErrorCode {
        get  {
        	return _ErrorCode;
        }
    }//int property _ErrorCode

    internal string _Description;
    public string Description {
        get  {
        	return _Description;
        }
    }//string property _Description
 }


public class PtechbenefitSSLServerAuthenticationEventArgs : System.EventArgs {
        
      	private String _Charset = PaymentGateway.IEngineAccess.DefaultCharset();
		public String Charset {
			get { return _Charset; }
			set { _Charset = value; }
		}
        
    /* Information about the server's SSL/TLS certificate. */
    public static readonly object EmptyCertEncoded = new byte[]{};
    public byte[] _CertEncodedB; // used for byte[] property _CertEncodedB
    public byte[] CertEncodedB {
        get  {
            return _CertEncodedB;
        }
    }//byte[] property _CertEncodedB

    public string CertEncoded {
        get  {
            return _Charset==null? Encoding.Default.GetString(_CertEncodedB): Encoding.GetEncoding(_Charset).GetString(_CertEncodedB);
        }
    }

    /* Information about the server's SSL/TLS certificate. */
    internal string _CertSubject;
    public string CertSubject {
        get  {
        	return _CertSubject;
        }
    }//string property _CertSubject

    /* Information about the server's SSL/TLS certificate. */
    internal string _CertIssuer;
    public string CertIssuer {
        get  {
        	return _CertIssuer;
        }
    }//string property _CertIssuer

    /* Information about the server's SSL/TLS certificate. */
    internal string _Status;
    public string Status {
        get  {
        	return _Status;
        }
    }//string property _Status

    /* Set this to true to indicate that the SSL/TLS certificate is acceptable.  This has no effect if the client is able to verify the certificate on its own through the use of SSLAcceptServerCert or standard verification. */
    internal bool _Accept;
    public bool Accept {
        get  {
        	return _Accept;
        }
        set {
            _Accept = value;
        }
    }//bool property _Accept
}


public class PtechbenefitSSLStatusEventArgs : System.EventArgs {
        
      	private String _Charset = PaymentGateway.IEngineAccess.DefaultCharset();
		public String Charset {
			get { return _Charset; }
			set { _Charset = value; }
		}
        
    /* Outputs the connection-status messages (per RFC 2228) related to the secure connection. */
    internal string _Message;
    public string Message {
        get  {
        	return _Message;
        }
    }//string property _Message
 }

}

/*
 * Event-argument types that carry values from a payment component's firing code to application
 * handlers: inbound and outbound data packets, errors, log messages, server certificate checks and
 * connection status text. Fields are internal and constructors mostly internal, so only code in
 * the same assembly fills them, and handlers see read-only getters. Charset is settable on each
 * type. Accept on the certificate type is the one value a handler can write back for the caller to
 * read after the handler returns.
 */
using System;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	#region PtechretailDataPacketInEventArgs
	public class PtechretailDataPacketInEventArgs : EventArgs {
		#region Private Fields
		internal int _StatusCode;
		internal string _Description;
		internal bool _EOL;
		#endregion
		/// <summary>
		/// StatusCode, Description and EOL start as 0, empty and false. FireDataPacketIn fills only
		/// Charset and the packet, so these three keep those defaults on that path.
		/// </summary>
		internal PtechretailDataPacketInEventArgs() { 
			_StatusCode = 0;
			_Description = "";
			_EOL = false;
		}
	    public int StatusCode {
	      get { return _StatusCode; }
	    }
	    public string Description {
	      get { return _Description; }
	    }
		#region EOL
	    public bool EOL {
	      get { return _EOL; }
	    }
		#endregion
		#region Charset
		/// <summary>
		/// Charset has no initializer, so it is null until the firing code assigns the engine's
		/// charset.
		/// </summary>
		private string _Charset;
	    public string Charset {
	      get { return _Charset; }
	      set { _Charset = value; }
	    }
		#endregion
	    #region DataPacketB
	    /// <summary>
	    /// The getter returns the stored array itself, so a handler that changes its bytes changes
	    /// the same array the firing code passed in.
	    /// </summary>
	    internal byte[] _DataPacketB;
	    public byte[] DataPacketB { 
	      get {
	        return _DataPacketB; 
	      }
	    }
	    #endregion
	}
	#endregion

	#region PtechretailDataPacketOutEventArgs
	/// <summary>
	/// This type has no constructor, so DataPacketB and Charset both stay null until they are set.
	/// </summary>
	public class PtechretailDataPacketOutEventArgs : EventArgs {
		#region Charset
		private string _Charset;
	    public string Charset {
	      get { return _Charset; }
	      set { _Charset = value; }
	    }
		#endregion
	    #region DataPacketB
	    internal byte[] _DataPacketB;
	    public byte[] DataPacketB { 
	      get {
	        return _DataPacketB; 
	      }
	    }
	    #endregion
	}
	#endregion

	#region PtechretailErrorEventArgs
	public class PtechretailErrorEventArgs : EventArgs {
		#region Private Fields
		internal int _ErrorCode;
		internal string _Description;
		#endregion
		internal PtechretailErrorEventArgs() { 
			_ErrorCode = 0;
			_Description = "";
		}
	    public int ErrorCode {
	      get { return _ErrorCode; }
	    }
	    public string Description {
	      get { return _Description; }
	    }
		#region Charset
		private string _Charset;
	    public string Charset {
	      get { return _Charset; }
	      set { _Charset = value; }
	    }
		#endregion
	}
	#endregion

	#region PtechretailLogEventArgs
	public class PtechretailLogEventArgs : EventArgs {
		#region Private Fields
		internal int _LogLevel;
		internal string _Message;
		internal string _LogType;
		#endregion
		internal PtechretailLogEventArgs() { 
			_LogLevel = 0;
			_Message = "";
			_LogType = "";
		}
	    public int LogLevel {
	      get { return _LogLevel; }
	    }
	    public string Message {
	      get { return _Message; }
	    }
	    public string LogType {
	      get { return _LogType; }
	    }
		#region Charset
		private string _Charset;
	    public string Charset {
	      get { return _Charset; }
	      set { _Charset = value; }
	    }
		#endregion
	}
	#endregion

	#region PtechretailSSLServerAuthenticationEventArgs
	public class PtechretailSSLServerAuthenticationEventArgs : EventArgs {
		#region Private Fields
		internal string _CertSubject;
		internal string _CertIssuer;
		internal string _Status;
		internal bool _Accept;
		#endregion
		/// <summary>
		/// Accept starts false, but FireSSLServerAuthentication overwrites it with accept[0] before
		/// calling the handler and copies it back afterwards, so the handler's choice becomes the
		/// result. The copy-back also runs after a handler exception has been caught and reported.
		/// </summary>
		internal PtechretailSSLServerAuthenticationEventArgs() { 
			_CertSubject = "";
			_CertIssuer = "";
			_Status = "";
			_Accept = false;
		}
		#region Charset
		private string _Charset;
	    public string Charset {
	      get { return _Charset; }
	      set { _Charset = value; }
	    }
		#endregion
	    #region CertEncodedB
	    internal byte[] _CertEncodedB;
	    public byte[] CertEncodedB { 
	      get {
	        return _CertEncodedB; 
	      }
	    }
	    #endregion
	    public string CertSubject {
	      get { return _CertSubject; }
	    }
	    public string CertIssuer {
	      get { return _CertIssuer; }
	    }
	    public string Status {
	      get { return _Status; }
	    }
	    #region Accept
	    public bool Accept {
	      get { return _Accept; }
	      set { _Accept = value; }
	    }
	    #endregion
	}
	#endregion

	#region PtechretailSSLStatusEventArgs
	public class PtechretailSSLStatusEventArgs : EventArgs {
		#region Private Fields
		internal string _Message;
		#endregion
		internal PtechretailSSLStatusEventArgs() { 
			_Message = "";
		}
		#region Charset
		private string _Charset;
	    public string Charset {
	      get { return _Charset; }
	      set { _Charset = value; }
	    }
		#endregion
	    public string Message {
	      get { return _Message; }
	    }
	}
	#endregion

}

/*
 * Declares the exception and event argument types for the terminal manager component. The
 * exception follows the usual constructor and serialization pattern and adds an internal
 * constructor that wraps an EngineException. Each argument class exposes read-only properties over
 * internal underscore fields that code in this assembly fills before raising the event. Accept is
 * the only member a handler can set, and CertEncoded decodes CertEncodedB with the internal
 * Charset on every read.
 */
using PaymentGateway;
using System;
using System.ComponentModel;
using nsoftware.InPayDirect;

namespace nsoftware.InPayDirect
{
	[Serializable]
	public class InPayDirectTsyshcterminalmgrException : InPayDirectException {
		public InPayDirectTsyshcterminalmgrException() {}
		public InPayDirectTsyshcterminalmgrException(string msg) : base(msg) {}
		public InPayDirectTsyshcterminalmgrException(string msg, Exception e) : base(msg, e) {}
		protected InPayDirectTsyshcterminalmgrException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
    	[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context) {base.GetObjectData(info, context);}   
    	/// <summary>
    	/// Lets code in this assembly turn an engine error into the public exception type.
    	/// </summary>
    	internal InPayDirectTsyshcterminalmgrException(EngineException e) : base(e) {}
    	} // InPayDirectTsyshcterminalmgrException

	
	public class TsyshcterminalmgrErrorEventArgs : EventArgs {
		public int ErrorCode { 
			get { 
				return _ErrorCode; 
			}
		}
		public string Description { 
			get { 
				return _Description; 
			}
		}
		
		
		internal string Charset = null;
		
		
		internal int _ErrorCode = 0;
		internal string _Description = null;
		
		
		public TsyshcterminalmgrErrorEventArgs() {}
	}
	public class TsyshcterminalmgrSSLServerAuthenticationEventArgs : EventArgs {
		public byte[] CertEncodedB { 
			get { 
				return _CertEncodedB; 
			}
		}
		/// <summary>
		/// Computed on each read, so the result follows whatever Charset holds at that moment.
		/// </summary>
		public string CertEncoded { 
			get { 
				return ByteStringConverter.BytesToString(CertEncodedB, Charset); 
			}
		}
		public string CertSubject { 
			get { 
				return _CertSubject; 
			}
		}
		public string CertIssuer { 
			get { 
				return _CertIssuer; 
			}
		}
		public string Status { 
			get { 
				return _Status; 
			}
		}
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
		/// Starts false; a handler can change it through Accept.
		/// </summary>
		internal bool _Accept = false;
		
		
		public TsyshcterminalmgrSSLServerAuthenticationEventArgs() {}
	}
	public class TsyshcterminalmgrSSLStatusEventArgs : EventArgs {
		public string Message { 
			get { 
				return _Message; 
			}
		}
		
		
		internal string Charset = null;
		
		
		internal string _Message = null;
		
		
		public TsyshcterminalmgrSSLStatusEventArgs() {}
	}
	
}

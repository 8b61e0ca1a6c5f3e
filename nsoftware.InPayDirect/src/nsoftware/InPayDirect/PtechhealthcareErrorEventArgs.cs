/*
 * Reports an error to an event handler as a read-only code and description, backed by internal
 * fields that only this assembly sets; the code defaults to 0.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using PaymentGateway;

namespace nsoftware.InPayDirect { 
	public class PtechhealthcareErrorEventArgs : System.EventArgs 
		{
		public int ErrorCode {
			get {return _ErrorCode;}
		}
		public string Description {
			get {return _Description;}
		}
		internal string Charset = null;
		internal int _ErrorCode = 0;
		internal string _Description = null;
		} 
	} 

/*
 * Delivers one status message to an event handler through a read-only property backed by an
 * internal field.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using PaymentGateway;

namespace nsoftware.InPayDirect { 
	public class PtechhealthcareSSLStatusEventArgs : System.EventArgs 
		{
		public string Message {
			get {return _Message;}
		}
		internal string Charset = null;
		internal string _Message = null;
		} 
	} 

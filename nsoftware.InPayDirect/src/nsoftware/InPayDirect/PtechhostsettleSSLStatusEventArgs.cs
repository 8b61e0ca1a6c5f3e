using System;

namespace nsoftware.InPayDirect{
	public class PtechhostsettleSSLStatusEventArgs : System.EventArgs {

		internal string Charset = null;
		/// <summary>
		/// The message from TLS.
		/// </summary>
		public string Message {
			get { return _Message; }
			
		}
		/// <summary>
		/// Null until the component sets it.
		/// </summary>
		internal string _Message = null;
	}
}

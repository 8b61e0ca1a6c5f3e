 /*
  * Event data carrying one read-only status message, backed by an internal field that starts as
  * null.
  */
 using System;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	public class TsyshcecommerceSSLStatusEventArgs : EventArgs {
		public string Message { get { return _Message; } }


		public TsyshcecommerceSSLStatusEventArgs() {}

		#region Private Members

		internal string Charset = null;

		internal string _Message = null;
		#endregion
	}
}

 /*
  * Event data for reporting an error: exposes a numeric code and a description as read-only
  * properties backed by internal fields, which start as 0 and null.
  */
 using System;
using PaymentGateway;

namespace nsoftware.InPayDirect {
	public class TsyshcecommerceErrorEventArgs : EventArgs {
		public int ErrorCode { get { return _ErrorCode; } }


		public string Description { get { return _Description; } }


		public TsyshcecommerceErrorEventArgs() {}

		#region Private Members

		internal string Charset = null;

		internal int _ErrorCode = 0;
		internal string _Description = null;
		#endregion
	}
}

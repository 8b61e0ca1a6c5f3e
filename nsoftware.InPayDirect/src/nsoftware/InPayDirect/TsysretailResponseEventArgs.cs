/*
 * Read-only event data for a TSYS retail response: library code fills the internal fields, and
 * handlers read them through getters that return null until a field is set.
 */
using System;

namespace nsoftware.InPayDirect{

	public class TsysretailResponseEventArgs : EventArgs {

		public string TransactionId { get { return _TransactionId; } }
		internal string _TransactionId = null;

		public string ResponseCode { get { return _ResponseCode; } }
		internal string _ResponseCode = null;

		public string ResponseText { get { return _ResponseText; } }
		internal string _ResponseText = null;

		public string ResponseApprovalCode { get { return _ResponseApprovalCode; } }
		internal string _ResponseApprovalCode = null;

		internal string Charset = null;
		
	}
}

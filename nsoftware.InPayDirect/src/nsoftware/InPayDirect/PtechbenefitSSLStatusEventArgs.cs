using System;
using PaymentGateway;

namespace nsoftware.InPayDirect{
    /// <summary>
    /// Carries only a message; Charset is unused by the members shown here.
    /// </summary>
    public class PtechbenefitSSLStatusEventArgs : EventArgs {

		/// <summary>
		/// A message describing the current SSL negotiation status.
		/// </summary>

		public string Message {
			get { return _Message; }
		}

		#region Private Members

		internal string Charset = null;		
		internal string _Message;

		#endregion

	}

}

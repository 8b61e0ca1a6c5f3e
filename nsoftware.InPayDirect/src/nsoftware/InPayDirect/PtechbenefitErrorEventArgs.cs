using System;
using System.ComponentModel;
using PaymentGateway;

namespace nsoftware.InPayDirect{
    /// <summary>
    /// Read-only event data; the fields are internal, so only code inside this assembly fills them
    /// before the event fires.
    /// </summary>
    public class PtechbenefitErrorEventArgs : EventArgs {

		/// <summary>
		/// The error code sent by the peer.
		/// </summary>

		public int ErrorCode {
			get { return _ErrorCode; }
		}
		/// <summary>
		/// A description of the error sent by the peer.
		/// </summary> 

        public string Description {
			get { return _Description; }
		}

		#region Private Members

		internal string Charset = null;		
		internal int _ErrorCode = 0;
		internal string _Description;

		#endregion

	}

}

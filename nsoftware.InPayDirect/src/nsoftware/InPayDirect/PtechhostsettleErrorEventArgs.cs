/*
 * Carries an error code and description to error event handlers, which can only read them; the
 * assembly fills them through the internal fields.
 */
using System;

namespace nsoftware.InPayDirect{
	public class PtechhostsettleErrorEventArgs : System.EventArgs {

		internal string Charset = null;
		/// <summary>
		/// Error code.
		/// </summary>
		public int ErrorCode {
			get { return _ErrorCode; }
			
		}
		internal int _ErrorCode = 0;
		/// <summary>
		/// Error description.
		/// </summary>
		public string Description {
			get { return _Description; }
			
		}
		internal string _Description = null;
	}
}

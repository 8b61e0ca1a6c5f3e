using System;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// Information about errors during data delivery.
	/// </summary>
	public class Fdmslevel3ErrorEventArgs : System.EventArgs {
		internal string Charset = null;
		/// <summary>
		/// The error code.
		/// </summary>
		public int ErrorCode {
			get { return _ErrorCode; }
		}
		internal int _ErrorCode = 0;
		/// <summary>
		/// A text description of the error.
		/// </summary>
		public string Description {
			get { return _Description; }
		}
		internal string _Description = null;
	}
}

/*
 * Event data for an error: a read-only error code and description, assigned through internal
 * fields.
 */
using System;
namespace nsoftware.InPayDirect {
	public class TsysgiftcardErrorEventArgs : EventArgs {
		internal string Charset = null;
		public int ErrorCode {
			get { return _ErrorCode;}
		}
		internal int _ErrorCode = 0;

		public string Description {
			get { return _Description;}
		}
		internal string _Description = null;

	}

}

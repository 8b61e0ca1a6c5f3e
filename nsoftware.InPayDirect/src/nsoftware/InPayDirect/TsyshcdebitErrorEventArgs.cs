/*
 * Carries one error code and description to OnError handlers; Tsyshcdebit fills the internal
 * fields before raising the event.
 */
namespace nsoftware.InPayDirect {
	using System;

	public class TsyshcdebitErrorEventArgs : EventArgs {

		public int ErrorCode {
			get { return _ErrorCode; }
		}

		public string Description {
			get { return _Description; }
		}

		internal string Charset = null;
		internal int _ErrorCode = 0;
		internal string _Description = null;

		public TsyshcdebitErrorEventArgs() {}
	}
}

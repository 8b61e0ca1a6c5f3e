/*
 * Holds one progress message for OnSSLStatus handlers, filled in by Tsyshcdebit before it raises
 * the event.
 */
namespace nsoftware.InPayDirect {
	using System;

	public class TsyshcdebitSSLStatusEventArgs : EventArgs {

		public string Message {
			get { return _Message; }
		}

		internal string Charset = null;
		internal string _Message = null;

		public TsyshcdebitSSLStatusEventArgs() {}
	}
}

/*
 * Event data holding one read-only status message, assigned through the internal _Message field.
 */
using System;
namespace nsoftware.InPayDirect {
	public class TsysgiftcardSSLStatusEventArgs : EventArgs {
		internal string Charset = null;
		public string Message {
			get { return _Message;}
		}
		internal string _Message = null;

	}

}

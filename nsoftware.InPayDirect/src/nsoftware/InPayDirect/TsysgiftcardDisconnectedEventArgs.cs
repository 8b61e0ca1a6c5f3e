/*
 * Event data for a disconnection: a read-only status code and description, assigned through the
 * internal backing fields.
 */
using System;
namespace nsoftware.InPayDirect {
	public class TsysgiftcardDisconnectedEventArgs : EventArgs {
		internal string Charset = null;
		public int StatusCode {
			get { return _StatusCode;}
		}
		internal int _StatusCode = 0;

		public string Description {
			get { return _Description;}
		}
		internal string _Description = null;

	}

}

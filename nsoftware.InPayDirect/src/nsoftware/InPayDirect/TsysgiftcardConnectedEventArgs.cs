/*
 * Event data for a connection result: a read-only status code and description, set through the
 * internal fields.
 */
using System;
namespace nsoftware.InPayDirect {
	public class TsysgiftcardConnectedEventArgs : EventArgs {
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

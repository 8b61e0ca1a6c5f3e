/*
 * Keeps record text in one TextBuffer field and passes constructor, Append, GetText and Reset
 * calls to that buffer.
 */
using System;
using PaymentGateway;
namespace PaymentGateway {
	internal class DetailRecord2 : System.ICloneable {
		public object Clone() {
			// MemberwiseClone copies only the field reference, so the clone and its source share
			// one buffer.
			return MemberwiseClone();
		}
		private TextBuffer buffer = new TextBuffer();
		public DetailRecord2() { Reset(); }
		public DetailRecord2 (string text) {
			buffer.g(text);
		}
		public string GetText() {
			return buffer.S();
		}
		public int Append(string text) {
			return buffer.g(text);
		}


		public int Reset() {
			buffer.q();
			return 0;
		}
	}

}

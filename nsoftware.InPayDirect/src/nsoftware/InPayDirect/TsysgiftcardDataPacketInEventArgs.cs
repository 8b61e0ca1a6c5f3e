/*
 * Carries a data packet as raw bytes. DataPacket decodes those bytes into a string with Charset on
 * every read.
 */
using System;
namespace nsoftware.InPayDirect {
	public class TsysgiftcardDataPacketInEventArgs : EventArgs {
		internal string Charset = null;
		public byte[] DataPacketB {
			get { return _DataPacketB;}
		}
		internal byte[] _DataPacketB = null;

		public string DataPacket {
			get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); }
		}

	}

}

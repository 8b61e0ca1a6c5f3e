/*
 * Holds an outgoing-side data packet as raw bytes. DataPacket decodes them with Charset each time
 * it is read.
 */
using System;
namespace nsoftware.InPayDirect {
	public class TsysgiftcardDataPacketOutEventArgs : EventArgs {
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

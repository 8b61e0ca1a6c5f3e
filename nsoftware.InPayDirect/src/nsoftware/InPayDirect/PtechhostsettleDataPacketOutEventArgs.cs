using System;

namespace nsoftware.InPayDirect{
	public class PtechhostsettleDataPacketOutEventArgs : System.EventArgs {

		/// <summary>
		/// Charset for decoding DataPacket text from the outgoing bytes.
		/// </summary>
		internal string Charset = null;
		/// <summary>
		/// The data packet to be sent.
		/// </summary>
		public byte[] DataPacketB {
			get { return _DataPacketB; }
			
		}
		internal byte[] _DataPacketB = null;
		/// <summary>
		/// The data packet to be sent.
		/// </summary>
		public string DataPacket {
			// Decoded on every read from DataPacketB using Charset.
			get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); }
			
		}
	}
}

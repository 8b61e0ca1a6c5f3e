using System;

namespace nsoftware.InPayDirect{
	public class PtechhostsettleDataPacketInEventArgs : System.EventArgs {

		/// <summary>
		/// Charset used to decode DataPacket from the raw bytes.
		/// </summary>
		internal string Charset = null;
		/// <summary>
		/// The contents of the data packet that was just received.
		/// </summary>
		public byte[] DataPacketB {
			get { return _DataPacketB; }
			
		}
		internal byte[] _DataPacketB = null;
		/// <summary>
		/// The contents of the data packet that was just received.
		/// </summary>
		public string DataPacket {
			// Decoded on every read; null charset is passed through as is.
			get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); }
			
		}
	}
}

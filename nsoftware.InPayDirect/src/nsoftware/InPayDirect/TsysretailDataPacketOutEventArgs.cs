using System;

namespace nsoftware.InPayDirect{
	///	<summary>Fires when packet data is sent to the server.</summary>
	public class TsysretailDataPacketOutEventArgs : EventArgs {

		///	<summary>The packet data to be sent to the server.</summary>
		///	<remarks>The packet is available as a string, or as an array of bytes.</remarks>
		public byte[] DataPacketB { get { return _DataPacketB; } }
		/// <summary>
		/// Decodes the outgoing bytes on each access, so the byte array stays the authoritative
		/// copy of the packet.
		/// </summary>
		public string DataPacket { get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); } }
		internal byte[] _DataPacketB = null;

		/// <summary>
		/// Sets the encoding used to decode DataPacketB into a string.
		/// </summary>
		internal string Charset = null;
	}
}

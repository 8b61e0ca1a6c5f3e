using System;

namespace nsoftware.InPayDirect{
	///	<summary>Fires when packet data is received from a server.</summary>
	public class TsysretailDataPacketInEventArgs : EventArgs {

		///	<summary>The data packet received from the server.</summary>
		///	<remarks>The packet is available as a string, or as an array of bytes.</remarks>
		public byte[] DataPacketB { get { return _DataPacketB; } }
		/// <summary>
		/// Decoded again on each read using Charset. The result is null-safe only as far as the
		/// decoder handles a null array.
		/// </summary>
		public string DataPacket { get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); } }
		internal byte[] _DataPacketB = null;

		/// <summary>
		/// Sets the encoding used to turn the packet bytes into the DataPacket string.
		/// </summary>
		internal string Charset = null;
	}
}

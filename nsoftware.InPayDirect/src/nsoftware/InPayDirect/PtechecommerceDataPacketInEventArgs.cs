using System;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// <para>Fired after the component receives packet data.</para>
	/// </summary>
	/// <remarks>
	/// This event is fired whenever a data packet is received. The full text of the message will be available in DataPacket.
	/// </remarks>
	public class PtechecommerceDataPacketInEventArgs : EventArgs {
	    /// <summary>
	    /// <para>This parameter contains the packet data as byte array.</para>
	    /// </summary>
		public byte[] DataPacketB { get { return _DataPacketB; } }

	    /// <summary>
	    /// <para>This parameter contains the packet data as string.</para>
	    /// </summary>
		public String DataPacket { get { return PaymentGateway.ByteStringConverter.BytesToString(_DataPacketB, Charset); } }


		/// <summary>
		/// Charset is set by the component and used to decode DataPacketB when DataPacket is read.
		/// </summary>
		internal String Charset = null;

		/// <summary>
		/// The byte array is returned directly, so changes made by a handler show in later reads of
		/// both properties.
		/// </summary>
		internal byte[] _DataPacketB;

	}
}

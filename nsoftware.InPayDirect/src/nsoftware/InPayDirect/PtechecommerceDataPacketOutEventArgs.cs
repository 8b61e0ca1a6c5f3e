using System;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// <para>Fired after some data is delivered from the component to its destination location.</para>
	/// </summary>
	/// <remarks>
	/// This event is fired after the request has been sent to the service provider.
	/// <para>The associated event data contains the full contents of the request.</para>
	/// </remarks>
	public class PtechecommerceDataPacketOutEventArgs : EventArgs {
	    /// <summary>
	    /// <para>This parameter contains the packet data as byte array.</para>
	    /// </summary>
		public byte[] DataPacketB { get { return _DataPacketB; } }

	    /// <summary>
	    /// <para>This parameter contains the packet data as string.</para>
	    /// </summary>
		public String DataPacket { get { return PaymentGateway.ByteStringConverter.BytesToString(_DataPacketB, Charset); } }


		/// <summary>
		/// The string form is decoded on each read of DataPacket, using this charset.
		/// </summary>
		internal String Charset = null;

		/// <summary>
		/// Holds the raw request bytes; DataPacket is only a decoded view of them.
		/// </summary>
		internal byte[] _DataPacketB;

	}
}

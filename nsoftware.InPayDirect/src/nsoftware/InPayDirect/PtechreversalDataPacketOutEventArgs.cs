/*
 * Event data holding an outgoing data packet as raw bytes plus a decoded string view.
 */
using System;

namespace nsoftware.InPayDirect {
  using PaymentGateway;

public class PtechreversalDataPacketOutEventArgs : EventArgs {

  internal String Charset = null;

  public byte[] DataPacketB { get {return _DataPacketB;} }
  internal byte[] _DataPacketB = null;

  /// <summary>
  /// Decoded anew on each read with Charset.
  /// </summary>
  public String DataPacket { get { return ByteStringConverter.BytesToString(DataPacketB, Charset); } }

  public PtechreversalDataPacketOutEventArgs() {
  }


}
}

/*
 * Holds an outgoing data packet as bytes; the DataPacket property converts them to text on each
 * read using Charset.
 */
namespace nsoftware.InPayDirect {
  using System;
  public class TsysecommerceDataPacketOutEventArgs: EventArgs {
    internal string Charset = null;

    internal byte[] _DataPacketB = null;
    public byte[] DataPacketB { get { return _DataPacketB; } }
    public string DataPacket { get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); } }
  }
}

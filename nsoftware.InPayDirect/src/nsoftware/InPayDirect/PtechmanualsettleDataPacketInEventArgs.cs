/*
 * Carries a data packet's raw bytes to a handler; DataPacket decodes them with Charset on every
 * read.
 */
using System;

namespace nsoftware.InPayDirect{

public class PtechmanualsettleDataPacketInEventArgs : EventArgs
{
  public byte[] DataPacketB
  {
    get { return _DataPacketB; }
  }
  public string DataPacket
  {
    get { return (PaymentGateway.ByteStringConverter.BytesToString(DataPacketB , Charset)); }
  }

  internal string Charset = null;
  internal byte[] _DataPacketB = null;
}

}

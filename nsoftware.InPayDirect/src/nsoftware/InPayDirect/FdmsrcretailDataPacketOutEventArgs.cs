/*
 * Carries an outgoing data packet as raw bytes to an event handler; the DataPacket string is
 * decoded from those bytes with Charset on each read.
 */
using System;

namespace nsoftware.InPayDirect {
  public class FdmsrcretailDataPacketOutEventArgs : EventArgs  {
    #region Properties
    public byte[] DataPacketB { get { return this._DataPacketB; } }
    public string DataPacket { get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); } }
    #endregion
    
    #region Private Members
    internal string Charset = null;
    internal byte[] _DataPacketB = null;
    #endregion
  }
}

/*
 * Carries a data packet to an event handler as raw bytes, while DataPacket decodes those same
 * bytes to text using the internal Charset.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using PaymentGateway;

namespace nsoftware.InPayDirect { 
	public class PtechhealthcareDataPacketInEventArgs : System.EventArgs 
		{
		public byte[] DataPacketB {
			get {return _DataPacketB;}
		}
		public string DataPacket {
			get {return ByteStringConverter.BytesToString(DataPacketB, Charset);}
		}
		internal string Charset = null;
		internal byte[] _DataPacketB = null;
		} 
	} 

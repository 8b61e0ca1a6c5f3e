/*
 * Declares the exception type for the Fdmsomahabatchmgr component and the arguments of its
 * incoming data packet event. The exception follows the standard pattern of message,
 * inner-exception and serialization constructors, plus an internal one that wraps an engine error.
 * The event arguments keep the raw packet bytes and decode them to text on request.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Net.Security;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using nsoftware.InPayDirect;

namespace nsoftware.InPayDirect {
  [Serializable]
  public class InPayDirectFdmsomahabatchmgrException : InPayDirectException {

    public InPayDirectFdmsomahabatchmgrException() : base() { }
    public InPayDirectFdmsomahabatchmgrException(String msg) : base(msg) { }
    public InPayDirectFdmsomahabatchmgrException(String msg, Exception e) : base(msg, e) { }

    protected InPayDirectFdmsomahabatchmgrException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

    /// <summary>
    /// Adds no fields of its own, so serialization is left entirely to the base exception.
    /// </summary>
    [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand,SerializationFormatter=true)]
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) { 
      base.GetObjectData(info, context); 
    }
    
    /// <summary>
    /// Lets the component turn an internal engine failure into this public exception type.
    /// </summary>
    internal InPayDirectFdmsomahabatchmgrException(PaymentGateway.EngineException e) : base (e) {}
  }
}

namespace nsoftware.InPayDirect {
  public class FdmsomahabatchmgrDataPacketInEventArgs : System.EventArgs {
    internal string Charset = null;
    /// <summary>
    /// Filled by the component before raising the event; handlers only get read access.
    /// </summary>
    internal byte[] _DataPacketB = null;
    public byte[] DataPacketB {
      get { return _DataPacketB; }
    }

    public string DataPacket {
      // Decoded anew on every read using Charset, which stays null unless the component sets it.
      get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); }
    }

    internal static char[] CharBuffer;

  }
}

/*
 * Event-argument classes that carry callback data to handlers. Each exposes read-only public
 * properties over internal fields that the firing code fills in. Byte-array fields also get a
 * string view decoded with the stored Charset. Only the server-authentication arguments let
 * handlers write a value back, through Accept.
 */
namespace nsoftware.InPayDirect {
using PaymentGateway;
using System;

using System.ComponentModel;

public class TsyshealthcareConnectedEventArgs : EventArgs {
  

  public int StatusCode { get { return _StatusCode; } }
  internal string Charset = null;
  internal int _StatusCode = 0;

  public string Description { get { return _Description; } }
  internal string _Description = null;
}

public class TsyshealthcareDataPacketInEventArgs : EventArgs {
  

  public byte[] DataPacketB { get { return _DataPacketB; } }
  internal string Charset = null;

  /// <summary>
  /// Decodes again on every read, passing the current bytes and Charset, even when null, straight
  /// to the converter.
  /// </summary>
  public string DataPacket { get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); } }

  internal byte[] _DataPacketB = null;

}

public class TsyshealthcareDataPacketOutEventArgs : EventArgs {
  

  public byte[] DataPacketB { get { return _DataPacketB; } }
  internal string Charset = null;

  public string DataPacket { get { return PaymentGateway.ByteStringConverter.BytesToString(DataPacketB, Charset); } }

  internal byte[] _DataPacketB = null;

}

public class TsyshealthcareDisconnectedEventArgs : EventArgs {
  

  public int StatusCode { get { return _StatusCode; } }
  internal string Charset = null;
  internal int _StatusCode = 0;

  public string Description { get { return _Description; } }
  internal string _Description = null;
}

public class TsyshealthcareErrorEventArgs : EventArgs {
  

  public int ErrorCode { get { return _ErrorCode; } }
  internal string Charset = null;
  internal int _ErrorCode = 0;

  public string Description { get { return _Description; } }
  internal string _Description = null;
}

public class TsyshealthcareSSLServerAuthenticationEventArgs : EventArgs {
  

  public byte[] CertEncodedB { get { return _CertEncodedB; } }
  internal string Charset = null;

  /// <summary>
  /// Decodes the raw certificate bytes the same way as DataPacket.
  /// </summary>
  public string CertEncoded { get { return PaymentGateway.ByteStringConverter.BytesToString(CertEncodedB, Charset); } }

  internal byte[] _CertEncodedB = null;

  public string CertSubject { get { return _CertSubject; } }
  internal string _CertSubject = null;

  public string CertIssuer { get { return _CertIssuer; } }
  internal string _CertIssuer = null;

  public string Status { get { return _Status; } }
  internal string _Status = null;

  /// <summary>
  /// The single settable property across these classes; it starts from the value the firing code
  /// supplies.
  /// </summary>
  public bool Accept { get { return _Accept; } set { _Accept = value; } }
  internal bool _Accept = false;
}

public class TsyshealthcareSSLStatusEventArgs : EventArgs {
  

  public string Message { get { return _Message; } }
  internal string Charset = null;
  internal string _Message = null;

}
}

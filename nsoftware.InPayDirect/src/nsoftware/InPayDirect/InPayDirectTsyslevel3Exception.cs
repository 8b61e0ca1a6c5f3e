/*
 * Serializable exception type derived from InPayDirectException with the standard constructor set.
 * The protected constructor restores an instance during deserialization, and GetObjectData adds
 * nothing beyond the base class.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using PaymentGateway;

namespace nsoftware.InPayDirect {

  [Serializable]
  public class InPayDirectTsyslevel3Exception: InPayDirectException {
    public InPayDirectTsyslevel3Exception(): base() { }
    public InPayDirectTsyslevel3Exception(string msg): base(msg) { }
    public InPayDirectTsyslevel3Exception(string msg, Exception e): base(msg, e) { }
    protected InPayDirectTsyslevel3Exception(SerializationInfo info, StreamingContext context) :
        base(info, context) { }
    [SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      base.GetObjectData(info, context);
    }
    /// <summary>
    /// Lets internal code turn a caught EngineException into this public exception type.
    /// </summary>
    internal InPayDirectTsyslevel3Exception(EngineException e) : base(e) { }
  }
}

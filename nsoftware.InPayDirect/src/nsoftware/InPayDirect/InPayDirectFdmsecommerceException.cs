/*
 * Exception type for Fdmsecommerce errors; it adds no fields, so every constructor and
 * serialization step defers to InPayDirectException.
 */
namespace nsoftware.InPayDirect {
	using PaymentGateway;
	using System.Security.Permissions;
  [System.Serializable]
  public class InPayDirectFdmsecommerceException : InPayDirectException {
    /* Constructors */
    public InPayDirectFdmsecommerceException() : base() {}
    public InPayDirectFdmsecommerceException(string msg) : base(msg) {}
    public InPayDirectFdmsecommerceException(string msg, System.Exception e) : base (msg, e) {}
    /// <summary>
    /// Deserialization constructor; the base class restores all state.
    /// </summary>
    protected InPayDirectFdmsecommerceException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
    /// <summary>
    /// Callers must hold serialization-formatter permission. The base writes the data.
    /// </summary>
    [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
    }

    /// <summary>
    /// Converts an internal EngineException into this public exception type.
    /// </summary>
    internal InPayDirectFdmsecommerceException(EngineException e) : base(e) { }

  }
}

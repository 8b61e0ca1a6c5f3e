/*
 * Exception type for Fdmsdetailrecord errors that adds no state of its own; each constructor
 * forwards to InPayDirectException.
 */
namespace nsoftware.InPayDirect {
	using PaymentGateway;
	using System.Security.Permissions;
  [System.Serializable]
  public class InPayDirectFdmsdetailrecordException : InPayDirectException {
    /* Constructors */
    public InPayDirectFdmsdetailrecordException() : base() {}
    public InPayDirectFdmsdetailrecordException(string msg) : base(msg) {}
    public InPayDirectFdmsdetailrecordException(string msg, System.Exception e) : base (msg, e) {}
    /// <summary>
    /// Used by the serialization runtime when deserializing; it restores only what the base class
    /// stored.
    /// </summary>
    protected InPayDirectFdmsdetailrecordException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
    /// <summary>
    /// Demands serialization-formatter permission before delegating entirely to the base.
    /// </summary>
    [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      base.GetObjectData(info, context);
    }

    /// <summary>
    /// Internal constructor that wraps an engine error.
    /// </summary>
    internal InPayDirectFdmsdetailrecordException(EngineException e) : base(e) { }

  }
}

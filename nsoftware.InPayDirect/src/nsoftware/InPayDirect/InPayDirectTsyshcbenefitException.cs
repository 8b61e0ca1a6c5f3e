/*
 * Defines a serializable exception type for errors raised from the engine. Its constructors
 * forward to InPayDirectException, including one that copies the code and description from an
 * EngineException.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;
using PaymentGateway;

namespace nsoftware.InPayDirect {
    [Serializable()]
    public class InPayDirectTsyshcbenefitException : InPayDirectException {
    #region Constructors and Destructors

    public InPayDirectTsyshcbenefitException() : base() {
    }

    public InPayDirectTsyshcbenefitException(string msg) : base(msg) {
    }

    public InPayDirectTsyshcbenefitException(string msg, Exception e) : base(msg, e) {
    }

    /// <summary>
    /// This deserialization constructor rebuilds the exception from SerializationInfo, so instances
    /// can cross serialization boundaries.
    /// </summary>
    protected InPayDirectTsyshcbenefitException(SerializationInfo info, StreamingContext context) : base(info, context) {
    }

    [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context) {
      base.GetObjectData(info, context);
    }

    #endregion

    //assign the supplied error code and description to the specified exception
    internal InPayDirectTsyshcbenefitException (EngineException e) : base(e){}
       
  }

}

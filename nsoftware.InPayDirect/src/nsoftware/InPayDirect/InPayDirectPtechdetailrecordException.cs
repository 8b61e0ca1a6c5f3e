using System;
using System.Runtime.Serialization;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// <para>Exception thrown by the Ptechdetailrecord class upon errors.</para>
	/// </summary>
	/// <remarks>This exception is thrown every time <c>Ptechdetailrecord</c> encounters an error.</remarks>
	[Serializable()]
	public class InPayDirectPtechdetailrecordException : InPayDirectException
{
	/// <summary>
	/// Creates a new InPayDirectPtechdetailrecordException.
	/// </summary>
	public InPayDirectPtechdetailrecordException() : base() { }
	/// <summary>
	/// Creates a new InPayDirectPtechdetailrecordException with the specified message as the <c>Message</c>.
	/// </summary>
	public InPayDirectPtechdetailrecordException(string msg) : base(msg) { }

    /// <summary>
    /// Creates a new InPayDirectPtechdetailrecordException with the specified message as the <c>Message</c>, and the specified <c>Exception</c> for the cause.
    /// </summary>

    public InPayDirectPtechdetailrecordException(string msg, Exception e) : base(msg, e) { }

	/// <summary>
	/// Creates a new InPayDirectPtechdetailrecordException with data serialized by the specified <c>SerializationInfo</c> and <c>StreamingContext</c>.
	/// </summary>
	protected InPayDirectPtechdetailrecordException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	/// <summary>
	/// Only callers allowed to use serialization formatters may read the exception data; the
	/// override adds no fields of its own.
	/// </summary>
	[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
	public override void GetObjectData(SerializationInfo info, StreamingContext context) {
		base.GetObjectData(info, context);
	}

	/// <summary>
	/// Wraps an engine error, so callers only ever see this component's exception type instead of
	/// the internal engine type.
	/// </summary>
	internal InPayDirectPtechdetailrecordException(PaymentGateway.EngineException e) : base(e) {}
}
}

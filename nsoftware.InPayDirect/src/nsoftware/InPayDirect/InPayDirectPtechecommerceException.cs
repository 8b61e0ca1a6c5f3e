using System;
using System.Runtime.Serialization;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// <para>Exception thrown by the Ptechecommerce class upon errors.</para>
	/// </summary>
	/// <remarks>This exception is thrown every time <c>Ptechecommerce</c> encounters an error.</remarks>
	[Serializable()]
	public class InPayDirectPtechecommerceException : InPayDirectException
{
	/// <summary>
	/// Creates a new InPayDirectPtechecommerceException.
	/// </summary>
	public InPayDirectPtechecommerceException() : base() { }
	/// <summary>
	/// Creates a new InPayDirectPtechecommerceException with the specified message as the <c>Message</c>.
	/// </summary>
	public InPayDirectPtechecommerceException(string msg) : base(msg) { }

    /// <summary>
    /// Creates a new InPayDirectPtechecommerceException with the specified message as the <c>Message</c>, and the specified <c>Exception</c> for the cause.
    /// </summary>

    public InPayDirectPtechecommerceException(string msg, Exception e) : base(msg, e) { }

	/// <summary>
	/// Creates a new InPayDirectPtechecommerceException with data serialized by the specified <c>SerializationInfo</c> and <c>StreamingContext</c>.
	/// </summary>
	protected InPayDirectPtechecommerceException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	/// <summary>
	/// Only callers allowed to use serialization formatters may read the exception data; no extra
	/// state is added.
	/// </summary>
	[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
	public override void GetObjectData(SerializationInfo info, StreamingContext context) {
		base.GetObjectData(info, context);
	}

	/// <summary>
	/// Wraps an engine error so that Ptechecommerce callers only see this exception type.
	/// </summary>
	internal InPayDirectPtechecommerceException(PaymentGateway.EngineException e) : base(e) {}
}
}

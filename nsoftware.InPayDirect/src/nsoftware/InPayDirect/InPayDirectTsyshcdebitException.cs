/*
 * Defines the exception the Tsyshcdebit component throws, so callers can catch its payment engine
 * failures apart from other errors; each constructor only forwards to InPayDirectException.
 */
namespace nsoftware.InPayDirect {
	using System;
	using System.Runtime.Serialization;
	using System.Security.Permissions;

	/// <summary>The exception that is thrown when a InPayDirect error occurs.</summary>
	[Serializable()]
	public class InPayDirectTsyshcdebitException : InPayDirectException {
	
		public InPayDirectTsyshcdebitException() : base() {}
		
		public InPayDirectTsyshcdebitException(string msg) : base(msg) {}
		
		public InPayDirectTsyshcdebitException(string msg, Exception e) : base(msg,e) {}
		
		/// <summary>
		/// Deserialization constructor, needed so serialized instances of this exception can be
		/// rebuilt.
		/// </summary>
		protected InPayDirectTsyshcdebitException( SerializationInfo info, StreamingContext context ) : base(info, context) {}
		
		[ SecurityPermissionAttribute( SecurityAction.Demand, SerializationFormatter = true )]
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
		}

		/// <summary>
		/// Tsyshcdebit uses this to turn each EngineException it catches into this public type
		/// before rethrowing.
		/// </summary>
		internal InPayDirectTsyshcdebitException(PaymentGateway.EngineException e) : base(e) { }

	}
}

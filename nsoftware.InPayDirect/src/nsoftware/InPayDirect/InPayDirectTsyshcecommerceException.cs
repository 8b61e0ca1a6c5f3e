/*
 * Defines a serializable exception for the Tsyshcecommerce side of InPayDirect that adds no
 * members of its own: each constructor forwards to InPayDirectException, and the internal one lets
 * library code wrap a PaymentGateway.EngineException.
 */
namespace nsoftware.InPayDirect {
	using System;
	using System.Runtime.Serialization;
	using System.Security.Permissions;

	/// <summary>The exception that is thrown when a InPayDirect error occurs.</summary>
	[Serializable()]
	public class InPayDirectTsyshcecommerceException : InPayDirectException {
	
		public InPayDirectTsyshcecommerceException() : base() {}
		
		public InPayDirectTsyshcecommerceException(string msg) : base(msg) {}
		
		public InPayDirectTsyshcecommerceException(string msg, Exception e) : base(msg,e) {}
		
		protected InPayDirectTsyshcecommerceException( SerializationInfo info, StreamingContext context ) : base(info, context) {}
		
		[ SecurityPermissionAttribute( SecurityAction.Demand, SerializationFormatter = true )]
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
		}

		internal InPayDirectTsyshcecommerceException(PaymentGateway.EngineException e) : base(e) { }

	}
}

/*
 * Defines a serializable exception type, derived from InPayDirectException, that stores nothing
 * itself. Each constructor passes its arguments straight through to the matching base constructor,
 * so callers can catch these errors separately by type.
 */
using System;

namespace nsoftware.InPayDirect{
	/// <summary>
	///	The exception that is thrown when a InPayDirect error occurs.
	/// </summary>
	[Serializable()]
	public class InPayDirectFdmsrcecommerceException : InPayDirectException{

		/// <summary>
		/// Internal, limiting the wrapping of a PaymentGateway.EngineException to this assembly.
		/// </summary>
		internal InPayDirectFdmsrcecommerceException(PaymentGateway.EngineException e) : base(e){ }
		public InPayDirectFdmsrcecommerceException() { }
		public InPayDirectFdmsrcecommerceException(string msg) : base(msg) { }
		public InPayDirectFdmsrcecommerceException(string msg, System.Exception e) : base(msg, e) {} 
		// Needed for serialization
		protected InPayDirectFdmsrcecommerceException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context){}
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			// The class declares no fields, so the base data is all that gets written out.
			base.GetObjectData(info, context);
		}
	}
}

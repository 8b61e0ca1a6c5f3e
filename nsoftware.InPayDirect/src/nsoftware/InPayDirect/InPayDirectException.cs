using System;

namespace nsoftware.InPayDirect{
	/// <summary>
	///	The exception that is thrown when a InPayDirect error occurs. Code holds the engine's error code.
	/// </summary>
	[Serializable()]
	public class InPayDirectException : System.Exception {
		private int code = 0;

		internal InPayDirectException(PaymentGateway.EngineException e) : base(e.Message, e) {
			code = e.GetCode();
		}
		public InPayDirectException() { }
		public InPayDirectException(string msg) : base(msg) { }
		public InPayDirectException(string msg, System.Exception e) : base(msg, e) { }
		protected InPayDirectException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
			code = info.GetInt32("Code");
		}

		/// <summary>
		/// The error code reported by the engine; 0 when the exception was not raised by the engine.
		/// </summary>
		public int Code {
			get { return code; }
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData(info, context);
			info.AddValue("Code", code);
		}
	}
}

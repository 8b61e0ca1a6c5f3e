using System;

namespace PaymentGateway {
	/// <summary>
	/// An error raised inside an engine: a numeric code and its text. The components rethrow it
	/// as their public exception.
	/// </summary>
	internal class EngineException : Exception {
		private int code;

		public EngineException(int code, string message) : base(message) {
			this.code = code;
		}

		public EngineException(Exception inner, int code, string message) : base(message, inner) {
			this.code = code;
		}

		public int GetCode() {
			return code;
		}

		public string GetDescription() {
			return Message;
		}
	}
}

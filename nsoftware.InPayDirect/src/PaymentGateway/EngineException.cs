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

		/// <summary>An error with no code of its own (-1).</summary>
		public EngineException(string message) : this(-1, message) {
		}

		/// <summary>
		/// Wraps an error from outside the engine; an engine error keeps its code, any other takes -1.
		/// </summary>
		public EngineException(Exception inner) : base(inner.Message, inner) {
			EngineException engine = inner as EngineException;
			this.code = engine != null ? engine.code : -1;
		}

		public int GetCode() {
			return code;
		}

		public string GetDescription() {
			return Message;
		}
	}
}

using System;

namespace nsoftware.InPayDirect{
	///	<summary>Information about errors during data delivery.</summary>
	public class TsysretailErrorEventArgs : EventArgs {

		///	<summary>The error code.</summary>
		///	<remarks>
		///	Please refer to the list of error codes in the Config Settings or Error Codes section.
		///	</remarks>
		public int ErrorCode { get { return _ErrorCode; } }
		/// <summary>
		/// Starts at 0 until the engine sets it, so 0 is also what an unassigned error code reads
		/// as.
		/// </summary>
		internal int _ErrorCode = 0;
		///	<summary>The error description.</summary>
		///	<remarks>
		///	This is some explanation that accompanies the returned error code.
		///	</remarks>
		public string Description { get { return _Description; } }
		/// <summary>
		/// Null until set. A handler should not assume a description is always present.
		/// </summary>
		internal string _Description = null;

		/// <summary>
		/// Internal field that is not exposed through any public member.
		/// </summary>
		internal string Charset = null;
	}
}

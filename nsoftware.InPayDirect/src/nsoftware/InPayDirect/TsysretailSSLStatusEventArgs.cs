using System;

namespace nsoftware.InPayDirect{
	///	<summary>Information about the progress of the secure connection.</summary>
	///	<remarks>
	///	The component informs the application about the progress of the secure connection through this eve
	///	nt, supplying any messages passed by the secure provider.
	///	</remarks>
	public class TsysretailSSLStatusEventArgs : EventArgs {

		///	<summary>Information about the progress of the TLS connection.</summary> 
		///	<remarks>
		///	This parameter may contain messages originating from the underlying SSL provider to help 
		///	trace the execution of the code.
		///	</remarks>
		public string Message { get { return _Message; } }
		/// <summary>
		/// May hold messages passed up from the underlying SSL provider to help trace a connection.
		/// </summary>
		internal string _Message = null;

		/// <summary>
		/// Internal encoding field that no member shown here reads.
		/// </summary>
		internal string Charset = null;
	}
}

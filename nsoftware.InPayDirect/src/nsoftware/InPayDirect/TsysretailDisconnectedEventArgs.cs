using System;

namespace nsoftware.InPayDirect{
	///	<summary>Provides information about disconnects.</summary>
	public class TsysretailDisconnectedEventArgs : EventArgs {

		///	<summary>The current status code from the connection attempt.</summary>
		///	<remarks>
		///	This property indicates the current status code returned from a connection attempt. Upon the fir
		///	st successful connection, this property is set to 0. Any other value indicates a potential probl
		///	em.
		///	</remarks>
		public int StatusCode { get { return _StatusCode; } }
		/// <summary>
		/// Starts at 0, so a value nobody assigned reads the same as success.
		/// </summary>
		internal int _StatusCode = 0;
		///	<summary>The status description.</summary> 
		///	<remarks>
		///	This property is populated with a description of the current status code returned from a connec
		///	tion attempt. Upon the first successful connection, this property is set to OK. Any other value
		///	may indicate a potential problem. It is equal to the .NET HttpStatusDescription property, and di
		///	rectly relates to StatusCode.
		///	</remarks>
		public string Description { get { return _Description; } }
		/// <summary>
		/// Null unless the engine supplied a status description for this disconnect.
		/// </summary>
		internal string _Description = null;

		/// <summary>
		/// Internal encoding field, not read by any member shown here.
		/// </summary>
		internal string Charset = null;
	}
}

using System;

namespace nsoftware.InPayDirect{
	///	<summary>Provides information about connects.</summary>
	public class TsysretailConnectedEventArgs : EventArgs {

		///	<summary>The current status code from the connection attempt (0 indicates a successful connection).</summary>
		///	<remarks>
		///	This property indicates the current status code returned from a connection attempt. Upon the fir
		///	st successful connection, this property is set to 0. Any other value indicates a potential probl
		///	em.
		///	</remarks>
		public int StatusCode { get { return _StatusCode; } }
		/// <summary>
		/// Set to 0 only after a successful connection; any other code signals a possible problem.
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
		/// Null until the engine fills it. Read it together with StatusCode, which it describes.
		/// </summary>
		internal string _Description = null;

		/// <summary>
		/// Internal and unused by the members shown. It is kept alongside the other event argument
		/// fields.
		/// </summary>
		internal string Charset = null;
	}
}

using System;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// <para>Information about errors during data delivery.</para>
	/// </summary>
	public class PtechecommerceErrorEventArgs : EventArgs {
	    /// <summary>
	    /// <para>A code identifying this particular error.</para>
	    /// </summary>
	    /// <remarks>
	    /// <para>The component will set this parameter to the code of the error encountered.</para>
	    /// </remarks>
		public int ErrorCode { get { return _ErrorCode; } }

	    /// <summary>
	    /// <para>A description of the error encountered.</para>
	    /// </summary>
	    /// <remarks>
	    /// <para>The component will set this parameter to a description of the given error condition.</para>
	    /// </remarks>
		public String Description { get { return _Description; } }


		/// <summary>
		/// Set by the component alongside the code and description; it is not read by the members
		/// shown.
		/// </summary>
		internal String Charset = null;

		/// <summary>
		/// Set only by the component before raising the event; handlers see them read-only.
		/// </summary>
		internal int _ErrorCode = 0;
		internal String _Description = null;

	}
}

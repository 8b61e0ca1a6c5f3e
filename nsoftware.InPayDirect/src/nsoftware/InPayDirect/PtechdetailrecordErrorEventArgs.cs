using System;

namespace nsoftware.InPayDirect {
	/// <summary>
	/// <para>Information about errors during data delivery.</para>
	/// </summary>
	public class PtechdetailrecordErrorEventArgs : EventArgs {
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
		/// Set by FireError from the engine's charset; it is not used by the public members shown
		/// here.
		/// </summary>
		internal String Charset = null;

		/// <summary>
		/// The fields are internal so that only the component fills them; handlers get read-only
		/// values.
		/// </summary>
		internal int _ErrorCode = 0;
		internal String _Description = null;

	}
}

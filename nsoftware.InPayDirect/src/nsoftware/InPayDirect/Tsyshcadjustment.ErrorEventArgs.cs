using System;

namespace nsoftware.InPayDirect {
    /// <summary>
    /// Information about errors during data delivery.
    /// </summary>
    /// <remarks>
    ///   The OnError event is fired in case of exceptions in the component's underlying thread.
    ///   Normally these exceptions should not occur and indicate either improper use of the component,
    ///   or a bug - either in the component or the software it utilizes.
    /// </remarks>
    public class TsyshcadjustmentErrorEventArgs : System.EventArgs {
        /// <summary>
        /// An error code.
        /// </summary>
        /// <remarks>
        ///   This value contains an error code.
        /// </remarks>
        public int ErrorCode { get { return _ErrorCode; } }

        /// <summary>
        /// A text description of the error.
        /// </summary>
        /// <remarks>
        ///   This value contains the text of the error description.
        /// </remarks>
        public string Description { get { return _Description; } }

        /// <summary>
        /// Charset is filled from the engine when the event is raised, so handlers and the engine
        /// read strings with the same character set.
        /// </summary>
        internal string Charset = null;
        /// <summary>
        /// Fields stay internal so only the component's Fire methods populate them; handlers see
        /// read-only properties.
        /// </summary>
        internal int _ErrorCode = 0;
        internal string _Description = null;
 

        public TsyshcadjustmentErrorEventArgs() { }
    }
}

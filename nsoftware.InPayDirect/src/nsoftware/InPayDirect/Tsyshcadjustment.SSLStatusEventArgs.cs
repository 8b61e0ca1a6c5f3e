using System;

namespace nsoftware.InPayDirect {
    /// <summary>
    /// Shows the progress of the secure connection.
    /// </summary>
    /// <remarks>
    ///   The event is fired for informational 
    ///   purposes to provide the status of the secured connection.
    /// </remarks>
    public class TsyshcadjustmentSSLStatusEventArgs : System.EventArgs {
        /// <summary>
        /// Read-only text of one step in the secure connection, set by FireSSLStatus before the
        /// handler runs.
        /// </summary>
        public string Message { get { return _Message; } }

        internal string Charset = null;
        internal string _Message = null;
 

        public TsyshcadjustmentSSLStatusEventArgs() { }
    }
}

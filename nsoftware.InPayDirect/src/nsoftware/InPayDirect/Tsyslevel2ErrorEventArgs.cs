using System;

namespace nsoftware.InPayDirect
{
  /// <summary>
  ///   The details of an OnError event.
  ///	</summary>
  public class Tsyslevel2ErrorEventArgs : EventArgs {
    /// <summary>
    /// Charset of the engine at the time of the error, set when the event is raised.
    /// </summary>
    internal String Charset = null;

    /// <summary>
    ///   Error code.
    /// </summary>
    public int ErrorCode { get { return _ErrorCode; } }
    internal int _ErrorCode = 0;

    /// <summary>
    ///   Error description.
    /// </summary>
    public string Description { get { return _Description; } }
    internal string _Description = null;
  }
}

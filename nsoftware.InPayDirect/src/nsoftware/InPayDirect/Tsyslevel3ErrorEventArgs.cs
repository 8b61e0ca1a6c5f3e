using System;

namespace nsoftware.InPayDirect
{
  /// <summary>
  ///   The details of an OnError event.
  ///	</summary>
  public class Tsyslevel3ErrorEventArgs : EventArgs {
    /// <summary>
    /// Charset of the engine when the error was raised, set by the component.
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

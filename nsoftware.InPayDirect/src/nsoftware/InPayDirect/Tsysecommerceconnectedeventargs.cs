/*
 * Carries the status code and description of a connect event to handlers, which can read but not
 * change them.
 */
namespace nsoftware.InPayDirect {
  using System;
  public class TsysecommerceConnectedEventArgs: EventArgs {
    internal string Charset = null;

    internal int _StatusCode = 0;
    public int StatusCode { get { return _StatusCode; } }
    internal string _Description = null;
    public string Description { get { return _Description; } }
  }
}

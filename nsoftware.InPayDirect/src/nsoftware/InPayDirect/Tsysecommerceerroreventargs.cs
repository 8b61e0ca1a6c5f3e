/*
 * Passes an error code and its description to error handlers; both are set internally and
 * read-only outside.
 */
namespace nsoftware.InPayDirect {
  using System;
  public class TsysecommerceErrorEventArgs: EventArgs {
    internal string Charset = null;

    internal int _ErrorCode = 0;
    public int ErrorCode { get { return _ErrorCode; } }
    internal string _Description = null;
    public string Description { get { return _Description; } }
  }
}

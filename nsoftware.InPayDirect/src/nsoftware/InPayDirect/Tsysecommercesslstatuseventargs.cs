/*
 * Carries one SSL status message string to handlers, read-only outside the assembly.
 */
namespace nsoftware.InPayDirect {
  using System;
  public class TsysecommerceSSLStatusEventArgs: EventArgs {
    internal string Charset = null;

    internal string _Message = null;
    public string Message { get { return _Message; } }
  }
}

/*
 * Gives disconnect handlers a status code and description that are set internally and read-only
 * outside the assembly.
 */
namespace nsoftware.InPayDirect {
  using System;
  public class TsysecommerceDisconnectedEventArgs: EventArgs {
    internal string Charset = null;

    internal int _StatusCode = 0;
    public int StatusCode { get { return _StatusCode; } }
    internal string _Description = null;
    public string Description { get { return _Description; } }
  }
}

/*
 * Gives response handlers the transaction ID, response code, response text and approval code as
 * strings, filled internally and exposed read-only; any field left unset reads as null.
 */
namespace nsoftware.InPayDirect {
  using System;
  public class TsysecommerceResponseEventArgs: EventArgs {
    internal string Charset = null;

    internal string _TransactionId = null;
    public string TransactionId { get { return _TransactionId; } }
    internal string _ResponseCode = null;
    public string ResponseCode { get { return _ResponseCode; } }
    internal string _ResponseText = null;
    public string ResponseText { get { return _ResponseText; } }
    internal string _ResponseApprovalCode = null;
    public string ResponseApprovalCode { get { return _ResponseApprovalCode; } }
  }
}

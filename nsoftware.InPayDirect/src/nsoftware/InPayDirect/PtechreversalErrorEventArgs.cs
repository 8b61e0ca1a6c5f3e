/*
 * Event data reporting an error as a numeric code and description, both read-only to handlers and
 * set internally.
 */
using System;

namespace nsoftware.InPayDirect {
  using PaymentGateway;

public class PtechreversalErrorEventArgs : EventArgs {

  internal String Charset = null;

  public int ErrorCode { get { return _ErrorCode; } }
  internal int _ErrorCode = 0;

  public String Description { get { return _Description; } }
  internal String _Description = null;

  public PtechreversalErrorEventArgs() {
  }


}
}

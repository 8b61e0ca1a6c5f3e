/*
 * Event data carrying one SSL status message, read-only to handlers and filled in internally.
 */
using System;

namespace nsoftware.InPayDirect {
  using PaymentGateway;

public class PtechreversalSSLStatusEventArgs : EventArgs {

  internal String Charset = null;

  public String Message { get { return _Message; } }
  internal String _Message = null;

  public PtechreversalSSLStatusEventArgs() {
  }


}
}

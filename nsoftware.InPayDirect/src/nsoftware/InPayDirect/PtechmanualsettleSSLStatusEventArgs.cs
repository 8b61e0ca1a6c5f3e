/*
 * Carries one SSL status message to a handler as text.
 */
using System;

namespace nsoftware.InPayDirect{

public class PtechmanualsettleSSLStatusEventArgs : EventArgs
{
  public string Message
  {
    get { return _Message; }
  }

  internal string Charset = null;
  internal string _Message = null;
}

}

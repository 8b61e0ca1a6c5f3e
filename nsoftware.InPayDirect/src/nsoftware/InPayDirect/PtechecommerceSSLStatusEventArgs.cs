/*
 * Carries one SSL status message, which only code inside the assembly can set.
 */
using System;
namespace nsoftware.InPayDirect{
  public class PtechecommerceSSLStatusEventArgs : EventArgs {
    internal string Charset = null;
    
    internal string _Message = null;
    
    public string Message {
      get {
        return _Message;
      }
    }
  }
  
}

/*
 * Event data for Fdmsdetailrecord errors: the component fills the internal fields, and handlers
 * read the code and description through read-only properties.
 */
namespace nsoftware.InPayDirect {
  using System;
  using System.ComponentModel;

  public class FdmsdetailrecordErrorEventArgs : System.EventArgs {
    public int ErrorCode {
      get {
        return _ErrorCode;
      }
    }
    public string Description {
      get {
        return _Description;
      }
    }


    // Event input members.
    internal string Charset = null;

    // Event output members.
    internal int _ErrorCode = 0;
    /// <summary>
    /// Stays null and zero unless the raising code assigns them.
    /// </summary>
    internal string _Description = null;
  }
}

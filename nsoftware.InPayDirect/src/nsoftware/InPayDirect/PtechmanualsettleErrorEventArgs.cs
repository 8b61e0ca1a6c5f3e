/*
 * Carries an error code and its description to a handler, which can read both but set neither.
 */
using System;

namespace nsoftware.InPayDirect{

public class PtechmanualsettleErrorEventArgs : EventArgs
{
  public int ErrorCode
  {
    get { return _ErrorCode; }
  }

  public string Description
  {
    get { return _Description; }
  }

  internal string Charset = null;
  internal int _ErrorCode = 0;
  internal string _Description = null;
}

}

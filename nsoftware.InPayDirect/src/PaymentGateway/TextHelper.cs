/*
 * Small string helpers: SafeLength returns a string's length, or 0 when reading it throws (as for
 * null); CompareIgnoreCase compares lowercase copies of both strings with CompareTo.
 */
using System;
using System.Windows.Forms;

namespace PaymentGateway
{
  internal class TextHelper
  {
    #region Accessors

    public StringHelper options = new StringHelper();
    #endregion

    #region Instance Methods
    public int SafeLength(string a)
    {
      try
      {
        return a.Length;
      }
      catch (System.Exception e1)
      {
        return 0;
      }
    }

    public virtual int CompareIgnoreCase(string a, string b)
    {
      return a.ToLower().CompareTo(b.ToLower());
    }

    #endregion
  }
}

/*
 * Virginia shim ("36000") whose first-name element may hold the first and middle names together,
 * separated by a comma or space.
 */
using System;

namespace RENSATIX.Identification.AAMVA.Barcode.Shims
{
    [AAMVAShim("36000", Abbreviation = "VA", State = "Virginia", CardType = AAMVADataType.Barcode)]
    internal class VirginiaBarcodeDataDecoder : AAMVABarcodeDataDecoder
    {
        /// <summary>
        /// Fills names only while firstName and middleName are both empty; otherwise it returns the
        /// current firstName. "JANE Q" gives first name JANE and middle name Q, and ProcessMatch
        /// then assigns the returned value to firstName.
        /// </summary>
        internal override String GetFirstName(String text)
        {
            if (String.IsNullOrEmpty(firstName) && String.IsNullOrEmpty(middleName))
            {
                var array = text.Split(new Char[]
                {
                    ',',
                    ' '
                });
                if (array.Length != 0)
                {
                    firstName = array[0];
                    if (array.Length > 1 && !String.IsNullOrEmpty(array[1].Trim()))
                    {
                        middleName = array[1];
                    }
                }
            }

            return firstName;
        }
    }
}

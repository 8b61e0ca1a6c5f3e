/*
 * Shim tagged for Ontario, Colorado and New York that reads names in first, middle, last order.
 * The full name is split by position, the first-name element can also carry a middle name after a
 * comma, and commas are stripped from the last name.
 */
using System;

namespace RENSATIX.Identification.AAMVA.Barcode.Shims
{
    [AAMVAShim("36012", Abbreviation = "ON", State = "Ontario", CardType = AAMVADataType.Barcode)]
    [AAMVAShim("36020", Abbreviation = "CO", State = "Colorado", CardType = AAMVADataType.Barcode)]
    [AAMVAShim("36001", Abbreviation = "NY", State = "New York", CardType = AAMVADataType.Barcode)]
    internal class TraditionalNameOrderBarcodeDataDecoder : AAMVABarcodeDataDecoder
    {
        internal protected override void ParseFullName(String data)
        {
            if (String.IsNullOrEmpty(firstName) && String.IsNullOrEmpty(lastName))
            {
                var array = data.Split(new Char[]
                {
                    ',',
                    ' '
                });

                if (array.Length != 0)
                {
                    // "JANE Q DOE" gives first name JANE, middle name Q and last name DOE, while
                    // "JANE DOE" gives first name JANE and last name DOE.
                    firstName = array[0];
                    if (array.Length > 2 && !String.IsNullOrEmpty(array[1].Trim()))
                    {
                        middleName = array[1];
                    }
                    if (array.Length > 2 && String.IsNullOrEmpty(array[2].Trim()))
                    {
                        lastName = array[1];
                        return;
                    }
                    if (array.Length > 2)
                    {
                        lastName = array[2];
                    }
                    else if (array.Length == 2)
                    {
                        lastName = array[1];
                    }
                }
            }
        }

        /// <summary>
        /// Besides returning the first name, this sets firstName and middleName directly. "JANE,Q"
        /// sets JANE and Q, and "JANE" sets only JANE; an empty value changes nothing and returns
        /// the current firstName. ProcessMatch then stores the returned value in firstName again.
        /// </summary>
        internal override String GetFirstName(String text)
        {
            var array = text.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (array.Length > 1)
            {
                firstName = array[0].Trim().Replace(",", null);
                middleName = array[1].Trim().Replace(",", null);
            }
            else if (array.Length == 1)
            {
                firstName = array[0].Trim().Replace(",", null);
            }

            return firstName;
        }

        internal override String GetLastName(String text)
        {
            // Strips commas from the base result, so "DOE,$JANE" gives "DOE".
            return base.GetLastName(text).Replace(",", null);
        }
    }
}

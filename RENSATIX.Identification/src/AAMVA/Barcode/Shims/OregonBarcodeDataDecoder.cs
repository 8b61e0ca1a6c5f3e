/*
 * Oregon shim ("36029") that reads the full name as last, first, middle, dropping empty parts so
 * that doubled separators do not shift positions.
 */
using System;

namespace RENSATIX.Identification.AAMVA.Barcode.Shims
{
    [AAMVAShim("36029", Abbreviation = "OR", State = "Oregon", CardType = AAMVADataType.Barcode)]
	internal class OregonBarcodeDataDecoder : AAMVABarcodeDataDecoder
    {
        internal protected override void ParseFullName(String data)
        {
            if (String.IsNullOrEmpty(firstName) && String.IsNullOrEmpty(lastName))
            {
                var array = data.Split(new Char[]
                {
                    ',',
                    ' '
                }, StringSplitOptions.RemoveEmptyEntries);
                // A value with a single part sets only the last name.
                if (array.Length != 0)
                {
                    // "DOE, JANE  Q" splits into DOE, JANE and Q, which become the last, first and
                    // middle names.
                    lastName = array[0];
                    if (array.Length > 2 && !String.IsNullOrEmpty(array[2].Trim()))
                    {
                        middleName = array[2];
                    }
                    firstName = array.Length > 1 ? array[1] : firstName;
                }
            }
        }
	}
}

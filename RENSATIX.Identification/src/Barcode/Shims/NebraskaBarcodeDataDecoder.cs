/*
 * Splits a space-separated first-name field into first and middle names. For example, "JOHN PAUL"
 * sets firstName "JOHN" and middleName "PAUL", and any parts after the second are dropped.
 */
using System;
using RENSATIX.Identification.AAMVA;
using RENSATIX.Identification.AAMVA.Barcode;

namespace RENSATIX.Identification.Barcode.Shims
{
    [AAMVAShim("36054", Abbreviation = "NE", State = "Nebraska", CardType = AAMVADataType.Barcode)]
    class NebraskaBarcodeDataDecoder : AAMVABarcodeDataDecoder
    {
        internal override string GetFirstName(string text)
        {
            if (!text.Contains(" "))
                return base.GetFirstName(text);
            var mixed = text.Split(' ');
            firstName = mixed[0];
            middleName = mixed[1];
            return mixed[0];
        }

        /// <summary>
        /// Returns null because the middle name is taken from the first-name field instead.
        /// </summary>
        internal override string GetMiddleName(string text) => null;
    }
}

/*
 * Splits the first-name field into first and middle names the same way as the Nebraska shim, and
 * also cuts the license number down to the text after the first asterisk.
 */
using System;
using RENSATIX.Identification.AAMVA;
using RENSATIX.Identification.AAMVA.Barcode;

namespace RENSATIX.Identification.Barcode.Shims
{
    [AAMVAShim("36045", Abbreviation = "WA", State = "Washington", CardType = AAMVADataType.Barcode)]
    class WashingtonBarcodeCardDecoder : AAMVABarcodeDataDecoder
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

        internal override string GetMiddleName(string text) => null;

        internal override string GetDriversLicenseNumber(string text)
        {
            // For "AB*12345 " the result is "12345". Text without an asterisk goes to the base
            // parser unchanged.
            return text.Contains("*") ? text.Substring(text.IndexOf("*") + 1).Trim() : base.GetDriversLicenseNumber(text);
        }
    }
}

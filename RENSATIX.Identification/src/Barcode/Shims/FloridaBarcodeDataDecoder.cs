/*
 * Overrides full-name parsing for one barcode iin, splitting a comma-separated name into last,
 * first and optional middle parts.
 */
using System;
using RENSATIX.Identification.AAMVA;
using RENSATIX.Identification.AAMVA.Barcode;

namespace RENSATIX.Identification.Barcode.Shims
{
    [AAMVAShim("36010", Abbreviation = "FL", State = "Florida", CardType = AAMVADataType.Barcode)]
    class FloridaBarcodeDataDecoder : AAMVABarcodeDataDecoder
    {
        protected internal override void ParseFullName(string data)
        {
            // Runs only when neither first nor last name is already set, so names filled in by
            // earlier parsing are kept.
            if (string.IsNullOrEmpty(firstName) && string.IsNullOrEmpty(lastName))
            {
                // Only commas split the name, and each part is trimmed, so "DOE, JOHN" gives
                // last "DOE" and first "JOHN".
                var names = data.Split(',');

                if (names.Length != 0)
                {
                    lastName = names[0].Trim();
                    if (names.Length > 1)
                        firstName = names[1].Trim();

                    // A missing or blank third part leaves middleName unchanged, so "DOE, JOHN, "
                    // yields no middle name.
                    if (names.Length > 2 && !string.IsNullOrEmpty(names[2].Trim()))
                        middleName = names[2].Trim();
                }
            }
        }

    }
}

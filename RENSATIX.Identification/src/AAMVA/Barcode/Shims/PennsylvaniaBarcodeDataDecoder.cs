/*
 * Pennsylvania shim ("36025") that splits the first element onto its own line with its own pattern
 * and reads the full name as first, middle, last.
 */
using System;
using static System.Environment;
using System.Text.RegularExpressions;

namespace RENSATIX.Identification.AAMVA.Barcode.Shims
{
    [AAMVAShim("36025", Abbreviation = "PA", State = "Pennsylvania", CardType = AAMVADataType.Barcode)]
    internal class PennsylvaniaBarcodeDataDecoder : AAMVABarcodeDataDecoder
    {
        /// <summary>
        /// The greedy .* runs from DL to the last DAQ on the line, and a line break follows the
        /// match, so "xDL01DAQ9" becomes "xDL01", a new line, then "DAQ9".
        /// </summary>
        internal override String ModifyRawData(String rawData)
        {
            return Regex.Replace(rawData, @"(?:DL.*)(?=DAQ)", "$&" + NewLine);
        }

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
                    // With a missing or empty third part, the second part is taken as the last name.
                    if (array.Length < 3 || String.IsNullOrEmpty(array[2].Trim()))
                    {
                        lastName = array.Length > 1 ? array[1] : lastName;
                        return;
                    }
                    lastName = array[2];
                }
            }
        }
    }
}

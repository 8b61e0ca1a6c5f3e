/*
 * Rewrites the first four digits of the licence number as two capital letters; everything else
 * decodes as in the base.
 */
using System;

namespace RENSATIX.Identification.AAMVA.Magstripe.Shims
{
	/// <summary>
	/// Ohio
	/// <remarks>2016_08_18 Version 2.0.2.0</remarks>
	/// </summary>
	[AAMVAShim("36023", Abbreviation = "OH", State = "Ohio", CardType = AAMVADataType.Magstripe)]
	internal class OhioMagstripeDataDecoder : AAMVAMagstripeDataDecoder
	{
		/// <summary>
		/// Maps 1 to "A" (code 65) or to "a" (code 97), 2 to the next letter, and so on.
		/// </summary>
		private string NumberToString(int number, bool isCaps)
		{
			return ((char)((isCaps ? 65 : 97) + (number - 1))).ToString();
		}

		/// <summary>
		/// Each two-digit pair becomes a letter: "0312345" gives C, L, then "345". Text shorter
		/// than four characters, or with a non-numeric pair, is returned unchanged and untrimmed.
		/// </summary>
		internal override string GetDriversLicenseNumber(string text)
		{
			try
			{
				var dlnum = text.Substring(0, 4);
				var month = dlnum.Substring(0, 2);
				var year = dlnum.Substring(2, 2);
				var remainingdlnum = text.Substring(4);
				string result = NumberToString(Int32.Parse(month), true) + NumberToString(Int32.Parse(year), true) + remainingdlnum;
				return result;
			}
			catch
			{
				return text;
			}
		}
	}
}

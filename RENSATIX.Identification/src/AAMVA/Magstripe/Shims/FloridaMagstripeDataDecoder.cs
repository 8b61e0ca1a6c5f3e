using System;
using System.Collections.Generic;

namespace RENSATIX.Identification.AAMVA.Magstripe.Shims
{
	/// <summary>
	/// Florida
	/// <remarks>2016_08_01 Version 2.00 This is a shim that is for FL cards that have a weird dob on track 2 and don't have the \ items.</remarks>
	/// <remarks>2024_03_05 Version 2.4.0.0 Adds a quirks mode to try to interpret the DL number field as an alpha prefix.</remarks>
	/// </summary>
	[AAMVAShim("36010", Abbreviation = "FL", State = "Florida", CardType = AAMVADataType.Magstripe)]
	internal class FloridaMagstripeDataDecoder : AAMVAMagstripeDataDecoder
	{
		internal override DateTime GetBirthDate(string text)
		{
			// Same "99" birth-month handling as the California shim; the month is filled in from
			// the expiration date.
			if (DateTime.TryParseExact(text, "yyyy99dd", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out DateTime result))
			{
				return result;
			}
			else // default to parent
			{
				DateTime.TryParseExact(text, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out result);
				return result;
			}
		}

		/// <summary>
		/// Need to do a custom behavior here in this file specific decoder because
		/// in the scenario it's not just the expiration date data after running what's in
		/// the base method that was wrong, but the birthdate as well.
		/// </summary>
		/// <param name="birthDate"></param>
		/// <param name="expirationDate"></param>
		internal override void CompleteBirthAndExpirationDates(ref DateTime birthDate, ref DateTime expirationDate)
		{
			birthDate = new DateTime(birthDate.Year, expirationDate.Month, Math.Min(birthDate.Day, DateTime.DaysInMonth(birthDate.Year, expirationDate.Month)));
			expirationDate = new DateTime(expirationDate.Year, birthDate.Month, Math.Min(birthDate.Day, DateTime.DaysInMonth(expirationDate.Year, birthDate.Month)));
		}

		internal override string GetDriversLicenseNumber(string text)
		{
			// In this quirks option, try to do the alpha number conversion based on the integer prefix.
			if (!Options.UseLegacyFLMagstripeDLNumber)
			{
				char[] alphabet = new[] {
					'A',
					'B',
					'C',
					'D',
					'E',
					'F',
					'G',
					'H',
					'I',
					'J',
					'K',
					'L',
					'M',
					'N',
					'O',
					'P',
					'Q',
					'R',
					'S',
					'T',
					'U',
					'V',
					'W',
					'X',
					'Y',
					'Z'
				};
				// Treats the first two digits as a letter index, so "06123456789" becomes
				// "F123456789". A value of 00 or above 26 indexes outside the array, and non-digit
				// text fails to parse; both fall back to the base result.
				try // Try a shim, since we don't know what FL will do when next unit == 27.
				{
					var dlnum = text;
					var nextUnitStr = text.Substring(0, 2);
					dlnum = text.Remove(0, 2);
					int nextUnit = int.Parse(nextUnitStr);
					var selectedAlpha = alphabet[nextUnit - 1];
					var fullNumber = $"{selectedAlpha}{dlnum}";
					return fullNumber;
				}
				catch
				{
					// For whatever reason, just fall back to the base/legacy method if the custom stuff fails.
					return base.GetDriversLicenseNumber(text);
				}
			}
			else
			{
				// Proper base/parent behavior.
				return base.GetDriversLicenseNumber(text);
			}
		}
	}
}

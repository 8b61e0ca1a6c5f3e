using System;

namespace RENSATIX.Identification.AAMVA.Magstripe.Shims
{
	/// <summary>
	/// California
	/// <remarks>2016_08_01 This is a shim that is for cards that put 99 in as the DOB month.</remarks>
	/// </summary>
	[AAMVAShim("36014", Abbreviation = "CA", State = "California", CardType = AAMVADataType.Magstripe)]
	internal class BirthMonth99MagstripeDataDecoder : AAMVAMagstripeDataDecoder
	{
		/// <summary>
		/// Tries a literal "99" in the month position first; the month then defaults and is
		/// replaced in CompleteBirthAndExpirationDates.
		/// </summary>
		internal override DateTime GetBirthDate(string text)
		{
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
			// Birth month comes from the expiration month, and the expiration is then rebuilt with
			// that corrected month and the birth day, so the order of these two lines matters.
			birthDate = new DateTime(birthDate.Year, expirationDate.Month, Math.Min(birthDate.Day, DateTime.DaysInMonth(birthDate.Year, expirationDate.Month)));
			expirationDate = new DateTime(expirationDate.Year, birthDate.Month, Math.Min(birthDate.Day, DateTime.DaysInMonth(expirationDate.Year, birthDate.Month)));
		}
	}
}

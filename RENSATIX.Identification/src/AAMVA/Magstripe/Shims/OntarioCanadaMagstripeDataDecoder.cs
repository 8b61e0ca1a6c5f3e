/*
 * Decodes Ontario cards with its own three patterns. Only the track 1 pattern differs from the
 * base: it removes the comma from the name characters and allows it in the address. The address
 * keeps only its part before the first comma, and hair and eye colour are always null. ReadData
 * keeps the base track order but skips the trailing-zero postal code step.
 */
using System.Text.RegularExpressions;

namespace RENSATIX.Identification.AAMVA.Magstripe.Shims
{
	[AAMVAShim("36012", Abbreviation = "ON", State = "Ontario", CardType = AAMVADataType.Magstripe)]
	internal class OntarioCanadaMagstripeDataDecoder : AAMVAMagstripeDataDecoder
	{
		public readonly string TRACK1REGEXON = @"\%(?<state>[\w\s]{2})(?<city>[\w\s]{1,13})(?:\^?)(?<name>[\$\w\s\:\-]{1,35})(?:\^)(?<address>[\-\#\$\w\d\s\,]*)(?:\^?)(?:\s*?)\?";
		public readonly string TRACK2REGEXON = @"\;(?<userCode>[\w\d])(?<userId>[\w\d]{5})(?<dlNumber>[\w\s\d]{1,13})(?:\=)(?<expDate>[\d]{4})(?<birthDate>[\d]{8})(?<dlNumber2>.{0,5})\?";
		public readonly string TRACK3REGEXON = @"(?:\+|\#)(?<templateVersion>.)(?<securityVersion>.)(?<postalCode>[\w\s]{11})(?<class>[\w\s]{2})(?<restrctions>[\w\s]{10})(?<endoresements>[\w\s]{4})(?<sex>[\w\s])(?<height>[\w\d\s]{3})(?<weight>[\w\d\s]{3})(?<hairColor>[\w\s]{3})(?<eyeColor>[\w\s]{3})(?<utility>.{0,10}?)(?<reserved>.{0,16}?)(?<errorCorrection>.{0,6}?)(?<security>.{0,5}?)\?";

		/// <summary>
		/// Matches from the start of the address up to the first comma: "100 KING ST,TORONTO" gives
		/// "100 KING ST". Any $ signs are kept, and an empty address or one that starts with a
		/// comma gives null.
		/// </summary>
		internal override string GetAddress(string text)
		{
			var match = Regex.Match(text, @"\A[^\,]+");
			if (match != null && !string.IsNullOrEmpty(match.Value))
			{
				return match.Value;
			}
			return null;
		}

		internal override string GetHairColor(string text)
		{
			return null;
		}

		internal override string GetEyeColor(string text)
		{
			return null;
		}

		public override AAMVAData ReadData(string rawData)
		{
			MatchCollection matches;

			matches = Regex.Matches(rawData, TRACK1REGEXON, RegexOptions.CultureInvariant | RegexOptions.Multiline);
			ParseTrack1(matches);

			matches = Regex.Matches(rawData, TRACK2REGEXON, RegexOptions.CultureInvariant | RegexOptions.Multiline);
			ParseTrack2(matches);

			matches = Regex.Matches(rawData, TRACK3REGEXON, RegexOptions.CultureInvariant | RegexOptions.Multiline);
			ParseTrack3(matches);

			return new AAMVAData(this.State, this.City, this.LastName, this.Suffix, this.FirstName, this.MiddleName, this.Address, this.UserCode, this.UserId, this.DlNumber, this.ExpirationDate, this.BirthDate, this.DlNumber2, this.TemplateVersion, this.SecurityVersion, this.PostalCode, this.LicenseClass, this.Restrictions, this.Endorsements, this.Sex, this.Height, this.Weight, this.HairColor, this.EyeColor, this.Utility, this.Reserved, this.ErrorCorrection, this.Security, this.Country);
		}
	}
}

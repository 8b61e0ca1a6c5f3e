/*
 * Decodes Pennsylvania cards with the base track 1 and 2 patterns and a track 3 pattern of its
 * own. It then builds AAMVAData from the parsed properties without the base trailing-zero postal
 * code step.
 */
using System;
using System.Text.RegularExpressions;

namespace RENSATIX.Identification.AAMVA.Magstripe.Shims
{
	/// <summary>
	/// Pennsylvania
	/// <remarks>2017_02_14 Version 2.2.0.2</remarks>
	/// </summary>
	[AAMVAShim("36025", Abbreviation = "PA", State = "Pennsylvania",  CardType = AAMVADataType.Magstripe)]
	internal class PennsylvaniaMagstripeDataDecoder : AAMVAMagstripeDataDecoder
	{
		/// <summary>
		/// Uses the same fixed widths as the base track 3 pattern. The ten restriction characters
		/// and four endorsement characters may be any character, not just letters, digits,
		/// underscore or space.
		/// </summary>
		public readonly string TRACK3REGEXPA = @"(?:\+|\#)(?<templateVersion>.)(?<securityVersion>.)(?<postalCode>[\w\s]{11})(?<class>[\w\s]{2})(?<restrctions>.{10})(?<endoresements>.{4})(?<sex>[\w\s])(?<height>[\w\d\s]{3})(?<weight>[\w\d\s]{3})(?<hairColor>[\w\s]{3})(?<eyeColor>[\w\s]{3})(?<utility>.{0,10}?)(?<reserved>.{0,16}?)(?<errorCorrection>.{0,6}?)(?<security>.{0,5}?)\?";
	
		public override AAMVAData ReadData(string rawData)
		{
			// order is essential
			// track 1
			// track 2
			// track 3

			MatchCollection matches;

			// Each parse throws AAMVAFormatException when its pattern finds nothing, so a failed
			// track stops the read before the later tracks are parsed.
			matches = Regex.Matches(rawData, Constants.TRACK1REGEX, RegexOptions.CultureInvariant | RegexOptions.Multiline);
			ParseTrack1(matches);

			matches = Regex.Matches(rawData, Constants.TRACK2REGEX, RegexOptions.CultureInvariant | RegexOptions.Multiline);
			ParseTrack2(matches);
			
			matches = Regex.Matches(rawData, TRACK3REGEXPA, RegexOptions.CultureInvariant | RegexOptions.Multiline);
			ParseTrack3(matches);

			return new AAMVAData(this.State, this.City, this.LastName, this.Suffix, this.FirstName, this.MiddleName, this.Address, this.UserCode, this.UserId, this.DlNumber, this.ExpirationDate, this.BirthDate, this.DlNumber2, this.TemplateVersion, this.SecurityVersion, this.PostalCode, this.LicenseClass, this.Restrictions, this.Endorsements, this.Sex, this.Height, this.Weight, this.HairColor, this.EyeColor, this.Utility, this.Reserved, this.ErrorCorrection, this.Security, this.Country);
		}
	}
}

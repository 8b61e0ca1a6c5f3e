/*
 * Decodes British Columbia cards with the base track 1 and 2 patterns and its own track 3 pattern.
 * That pattern also accepts "_%" as a start marker, has a six-character postal code and a
 * one-character class, and lacks the restriction, endorsement and trailing groups. The base track
 * 3 parser receives those missing groups as empty strings. Name and address extraction are
 * replaced, and ReadData skips the base trailing-zero postal code step.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace RENSATIX.Identification.AAMVA.Magstripe.Shims
{
	/// <summary>
	/// British Columbia, Canada
	/// <remarks>2016_08_01 This is a shim for BC's non-mag compliant </remarks>
	/// </summary>
	[AAMVAShim("36028", Abbreviation = "BC", State = "British Columbia", CardType = AAMVADataType.Magstripe)]
	internal class BritishColumbiaCanadaMagstripeDataDecoder : AAMVAMagstripeDataDecoder
	{
		public readonly string TRACK3REGEXBC = @"(?:\+|\#|_%)(?<templateVersion>.)(?<securityVersion>.)(?<postalCode>[\w\s]{6})(?<class>[\w\s]{1})(?<sex>[\w\s])(?<height>[\w\d\s]{3})(?<weight>[\w\d\s]{3})(?<hairColor>[\w\s]{3})(?<eyeColor>[\w\s]{3}).*?\?";

		/// <summary>
		/// Drops one trailing $ before splitting, so "SMITH,$JOHN A$$" splits into "SMITH,", "JOHN
		/// A" and an empty part.
		/// </summary>
		private string[] GetNamesArray(string text)
		{
			// Remove trailing $ symbols. There can be two $ symbols at the end instead of one on BC cards.
			if (text.EndsWith("$"))
			{
				text = text.Remove(text.Length - 1);
			}
			return text.Split('$');
		}

		/// <summary>
		/// Takes everything after the first $, strips all trailing $ signs and splits on spaces:
		/// "SMITH,$JOHN ALLEN$$" gives JOHN and ALLEN. When there is no $, IndexOf gives -1, so the
		/// whole text is used.
		/// </summary>
		private string[] SplitFirstMiddleName(string text)
		{
			var nameParts = text.Substring(text.IndexOf("$") + 1).TrimEnd('$').Split(' '); // 5 character man$first mid name
			return nameParts;
		}

		internal override string GetFirstName(string text)
		{
			var nameParts = SplitFirstMiddleName(text); // 5 character man$first mid name
			if (nameParts.Length < 1)
			{
				return null;
			}
			else
			{
				return nameParts[0];
			}
		}

		/// <summary>
		/// Joins every word after the first with single spaces, so a three-word given name gives
		/// its last two words. A single word gives null.
		/// </summary>
		internal override string GetMiddleName(string text)
		{
			var nameParts = SplitFirstMiddleName(text);
			if (nameParts.Length > 1)
			{
				List<string> nameList = new List<string>(nameParts);
				nameList.RemoveAt(0);
				return string.Join(" ", nameList);
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Takes the first $ part and drops one trailing comma: "SMITH,$JOHN" gives SMITH.
		/// </summary>
		internal override string GetLastName(string text)
		{
			string[] nameSplitter = GetNamesArray(text);
			if (nameSplitter.Length < 1)
			{
				return null;
			}
			else
			{
				string lastName = nameSplitter[0];

				// Remove training , symbol.
				if (lastName.EndsWith(","))
				{
					lastName = lastName.Remove(lastName.Length - 1);
				}
				return lastName;
			}
		}

		internal override string GetAddress(string text)
		{
			// Truncate the $ symbol and anything after it because this contains their reserved fields that we don't extract.
			if (text.Contains("$"))
			{
				return text.Substring(0, text.IndexOf("$"));
			}
			return base.GetAddress(text);
		}

		public override AAMVAData ReadData(string rawData)
		{
			MatchCollection matches;

			matches = Regex.Matches(rawData, Constants.TRACK1REGEX, RegexOptions.CultureInvariant | RegexOptions.Multiline);
			ParseTrack1(matches);

			matches = Regex.Matches(rawData, Constants.TRACK2REGEX, RegexOptions.CultureInvariant | RegexOptions.Multiline);
			ParseTrack2(matches);

			matches = Regex.Matches(rawData, TRACK3REGEXBC, RegexOptions.CultureInvariant | RegexOptions.Multiline);
			ParseTrack3(matches);

			return new AAMVAData(this.State, this.City, this.LastName, this.Suffix, this.FirstName, this.MiddleName, this.Address, this.UserCode, this.UserId, this.DlNumber, this.ExpirationDate, this.BirthDate, this.DlNumber2, this.TemplateVersion, this.SecurityVersion, this.PostalCode, this.LicenseClass, this.Restrictions, this.Endorsements, this.Sex, this.Height, this.Weight, this.HairColor, this.EyeColor, this.Utility, this.Reserved, this.ErrorCorrection, this.Security, this.Country);
		}

	}
}

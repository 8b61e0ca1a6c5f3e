/*
 * Turns raw magnetic-stripe text from an identification card into an AAMVAData record. ReadData
 * runs the track 1, 2 and 3 patterns from Constants over the text in that order. Each ParseTrack
 * method takes the first match, feeds its named groups through the virtual Get extractors and
 * stores the results in the public properties. Track 2 also reconciles the two dates through
 * CompleteBirthAndExpirationDates and derives Country from UserId. A track with no match throws
 * AAMVAFormatException and stops the read, and subclasses override single extractors, a track
 * parser or ReadData to handle their own layouts.
 */
using System;
using System.Text.RegularExpressions;

namespace RENSATIX.Identification.AAMVA.Magstripe
{
	internal class AAMVAMagstripeDataDecoder : AAMVADataDecoder
	{
		#region Properties

		/// <summary>
		/// These are backing fields, not auto-properties, so ParseTrack2 can pass them by ref to
		/// CompleteBirthAndExpirationDates. MinValue marks a date that failed to parse, and that
		/// method checks for it before adjusting anything.
		/// </summary>
		private DateTime expirationDate = DateTime.MinValue;
		private DateTime birthDate = DateTime.MinValue;

		public string State { get; set; }

		public string City { get; set; }

		public string LastName { get; set; }

		public string Suffix { get; set; }

		public string FirstName { get; set; }

		public string MiddleName { get; set; }

		public string Address { get; set; }

		public char UserCode { get; set; }

		public string UserId { get; set; }

		public string DlNumber { get; set; }

		public DateTime ExpirationDate
		{
			get { return expirationDate; }
			set { expirationDate = value; }
		}

		public DateTime BirthDate
		{
			get { return birthDate; }
			set { birthDate = value; }
		}

		public string DlNumber2 { get; set; }

		public char TemplateVersion { get; set; }

		public char SecurityVersion { get; set; }

		public string PostalCode { get; set; }

		public string LicenseClass { get; set; }

		public string Restrictions { get; set; }

		public string Endorsements { get; set; }

		public char Sex { get; set; }

		public string Height { get; set; }

		public string Weight { get; set; }

		public string HairColor { get; set; }

		public string EyeColor { get; set; }

		public string Utility { get; set; }

		public string Reserved { get; set; }

		public string ErrorCorrection { get; set; }

		public string Security { get; set; }

		public string Country { get; set; }

		#endregion

		#region Methods

		internal override string GetState(string text)
		{
			return text.Trim();
		}

		internal override string GetCity(string text)
		{
			return text.Trim();
		}

		/// <summary>
		/// Splits the name on $ and drops empty parts. Two or three parts give the second part.
		/// Four or more give the third part, because GetSuffix then takes the second:
		/// "DOE$JR$JOHN$Q" gives JOHN, and so does "DOE$JOHN$Q". A single part gives an empty
		/// string.
		/// </summary>
		internal override string GetFirstName(string text)
		{
			string[] nameSplitter = text.Split("$".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

			if (nameSplitter.Length > 1 && nameSplitter.Length <= 3)
			{
				return nameSplitter[1].Trim();
			}

			if (nameSplitter.Length > 3)
			{
				return nameSplitter[2];
			}

			return string.Empty;
		}

		/// <summary>
		/// Uses the same split as GetFirstName. Exactly three parts give the third ("DOE$JOHN$Q"
		/// gives Q), four or more give the fourth, and fewer than three give an empty string.
		/// </summary>
		internal override string GetMiddleName(string text)
		{
			string[] nameSplitter = text.Split("$".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

			if (nameSplitter.Length > 2 && nameSplitter.Length <= 3)
			{
				return nameSplitter[2].Trim();
			}
			else if (nameSplitter.Length > 3)
			{
				return nameSplitter[3];
			}

			return string.Empty;
		}

		/// <summary>
		/// In every layout the last name is the first $-separated part, trimmed. A name made only
		/// of $ signs leaves no part to index, so this throws.
		/// </summary>
		internal override string GetLastName(string text)
		{
			string[] nameSplitter = text.Split("$".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

			return nameSplitter[0].Trim();
		}

		internal override string GetSuffix(string text)
		{
			string[] nameSplitter = text.Split("$".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			if (nameSplitter.Length > 3)
			{
				return nameSplitter[1].Trim();
			}

			return string.Empty;
		}

		/// <summary>
		/// Each $ in the address starts a new line, so "12 MAIN ST$APT 4" becomes two lines. The
		/// trim then drops a line break left by a leading or trailing $.
		/// </summary>
		internal override string GetAddress(string text)
		{
			return text.Replace("$", Environment.NewLine).Trim();

		}

		internal override char GetUserCode(string text)
		{
			return text[0];
		}

		internal override string GetUserId(string text)
		{
			return text.Trim();
		}

		internal override string GetDriversLicenseNumber(string text)
		{
			return text.Trim();
		}

		/// <summary>
		/// Parses a two-digit year followed by a month and lands on the first day of that month. A
		/// writable culture is built from the current culture's LCID so its calendar window can end
		/// at 2099, which puts every two-digit year in 2000 to 2099: "3012" becomes December 2030.
		/// A failed parse gives MinValue.
		/// </summary>
		internal override DateTime GetExpirationDate(string text)
		{
			System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(System.Globalization.CultureInfo.CurrentCulture.LCID);
			culture.Calendar.TwoDigitYearMax = 2099;
			if (DateTime.TryParseExact(text, "yyMM", culture, System.Globalization.DateTimeStyles.None, out DateTime result))
			{
				return result;
			}
			return DateTime.MinValue;
		}

		/// <summary>
		/// Expects eight digits as year, month and day, such as "19800615". On failure
		/// TryParseExact leaves result at MinValue, and that value is returned.
		/// </summary>
		internal override DateTime GetBirthDate(string text)
		{
			DateTime.TryParseExact(text, "yyyyMMdd", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out DateTime result);
			return result;
		}

		internal override string GetDriversLicenseNumber2(string text)
		{
			return text.Trim();
		}

		internal override char GetTemplateVersion(string text)
		{
			return text[0];
		}

		internal override char GetSecurityVersion(string text)
		{
			return text[0];
		}

		internal override string GetPostalCode(string text)
		{
			return text.Trim();
		}

		internal override string GetClass(string text)
		{
			return text.Trim();
		}

		internal override string GetRestrictions(string text)
		{
			return text.Trim();
		}

		internal override string GetEndorsements(string text)
		{
			return text.Trim();
		}

		internal override char GetSex(string text)
		{
			return text[0];
		}

		internal override string GetHeight(string text)
		{
			return text.Trim();
		}

		internal override string GetWeight(string text)
		{
			return text.Trim();
		}

		internal override string GetHairColor(string text)
		{
			return text.Trim();
		}

		internal override string GetEyeColor(string text)
		{
			return text.Trim();
		}

		internal override string GetUtility(string text)
		{
			return text.Trim();
		}

		internal override string GetReserved(string text)
		{
			return text.Trim();
		}

		internal override string GetErrorCorrection(string text)
		{
			return text.Trim();
		}

		internal override string GetSecurity(string text)
		{
			return text.Trim();
		}

		public override AAMVAData ReadData(string rawData)
		{
			MatchCollection matches;

			// Each track parse throws when its pattern finds nothing. A bad earlier track
			// therefore stops the read before later tracks are examined, and no AAMVAData is
			// built.
			matches = Regex.Matches(rawData, Constants.TRACK1REGEX, RegexOptions.CultureInvariant | RegexOptions.Multiline);
			ParseTrack1(matches);

			matches = Regex.Matches(rawData, Constants.TRACK2REGEX, RegexOptions.CultureInvariant | RegexOptions.Multiline);
			ParseTrack2(matches);

			matches = Regex.Matches(rawData, Constants.TRACK3REGEX, RegexOptions.CultureInvariant | RegexOptions.Multiline);
			ParseTrack3(matches);

			if (!string.IsNullOrEmpty(PostalCode))
			{
				if (Options.RemoveTrailingPostalCodeZeros)
				{
					// Removes a trailing 0000, with or without a hyphen before it, only at the
					// very end: "123450000" and "12345-0000" both become "12345". GetPostalCode
					// has already trimmed the value, so padding spaces cannot block the \z anchor.
					PostalCode = Regex.Replace(PostalCode, @"-?0000\z", string.Empty);
				}
			}

			return new AAMVAData(State, City, LastName, Suffix, FirstName, MiddleName, Address, UserCode, UserId, DlNumber, expirationDate, birthDate, DlNumber2, TemplateVersion, SecurityVersion, PostalCode, LicenseClass, Restrictions, Endorsements, Sex, Height, Weight, HairColor, EyeColor, Utility, Reserved, ErrorCorrection, Security, Country);
		}

		/// <summary>
		/// Uses only the first track 1 match. The single name group goes to four extractors, and
		/// each one splits it in its own way.
		/// </summary>
		internal virtual void ParseTrack1(MatchCollection matches)
		{
			if (matches.Count > 0)
			{
				Match match = matches[0];

				State = GetState(match.Groups["state"].Value);
				City = GetCity(match.Groups["city"].Value);
				LastName = GetLastName(match.Groups["name"].Value);
				Suffix = GetSuffix(match.Groups["name"].Value);
				FirstName = GetFirstName(match.Groups["name"].Value);
				MiddleName = GetMiddleName(match.Groups["name"].Value);
				Address = GetAddress(match.Groups["address"].Value);
			}
			else
			{
				throw new AAMVAFormatException("Failed reading track 1");
			}
		}

		internal virtual void ParseTrack2(MatchCollection matches)
		{
			if (matches.Count > 0)
			{
				Match match = matches[0];

				UserCode = GetUserCode(match.Groups["userCode"].Value);
				UserId = GetUserId(match.Groups["userId"].Value);
				DlNumber = GetDriversLicenseNumber(match.Groups["dlNumber"].Value);
				// Both dates must be parsed before CompleteBirthAndExpirationDates runs, because
				// it may rewrite the expiration date. UserId must be set before GetCountry reads
				// it.
				expirationDate = GetExpirationDate(match.Groups["expDate"].Value);
				birthDate = GetBirthDate(match.Groups["birthDate"].Value);
				CompleteBirthAndExpirationDates(ref birthDate, ref expirationDate);
				DlNumber2 = GetDriversLicenseNumber2(match.Groups["dlNumber2"].Value);
				Country = GetCountry(UserId);
			}
			else
			{
				throw new AAMVAFormatException("Failed reading track 2");
			}
		}

		/// <summary>
		/// To be overridden by subclasses.
		/// Can be used to do processing to the birthdate and expiration date after being determined.
		/// </summary>
		/// <param name="birthDate"></param>
		/// <param name="expirationDate"></param>
		internal override void CompleteBirthAndExpirationDates(ref DateTime birthDate, ref DateTime expirationDate)
		{
			// Create expiration date from complete birthdate, and just the expiration year.
			// Many states on the magstripe put 99 in place of the birth month. This is done
			// to calculate that based on the expiration date and adding it into the birthdate.
			if (birthDate == DateTime.MinValue || expirationDate == DateTime.MinValue)
			{
				return;
			}
			// Clamps the birth day to the length of the birth month in the expiration year. A
			// birth date of 2000-02-29 with expiration "2503" (2025-03-01) gives 2025-02-28,
			// because February 2025 has 28 days.
			int day = Math.Min(birthDate.Day, DateTime.DaysInMonth(expirationDate.Year, birthDate.Month));
			expirationDate = new DateTime(expirationDate.Year, birthDate.Month, day);
		}

		/// <summary>
		/// Group names must match the pattern's names exactly, including restrctions and
		/// endoresements. A name the pattern lacks gives an empty Value, and the single-character
		/// extractors cannot index an empty Value.
		/// </summary>
		internal virtual void ParseTrack3(MatchCollection matches)
		{
			if (matches.Count > 0)
			{
				Match match = matches[0];

				TemplateVersion = GetTemplateVersion(match.Groups["templateVersion"].Value);
				SecurityVersion = GetSecurityVersion(match.Groups["securityVersion"].Value);
				PostalCode = GetPostalCode(match.Groups["postalCode"].Value);
				LicenseClass = GetClass(match.Groups["class"].Value);
				Restrictions = GetRestrictions(match.Groups["restrctions"].Value);
				Endorsements = GetEndorsements(match.Groups["endoresements"].Value);
				Sex = GetSex(match.Groups["sex"].Value);
				Height = GetHeight(match.Groups["height"].Value);
				Weight = GetWeight(match.Groups["weight"].Value);
				HairColor = GetHairColor(match.Groups["hairColor"].Value);
				EyeColor = GetEyeColor(match.Groups["eyeColor"].Value);
				Utility = GetUtility(match.Groups["utility"].Value);
				Reserved = GetReserved(match.Groups["reserved"].Value);
				ErrorCorrection = GetErrorCorrection(match.Groups["errorCorrection"].Value);
				Security = GetSecurity(match.Groups["security"].Value);
			}
			else
			{
				throw new AAMVAFormatException("Failed reading track 3");
			}
		}

		#endregion Methods
	}
}

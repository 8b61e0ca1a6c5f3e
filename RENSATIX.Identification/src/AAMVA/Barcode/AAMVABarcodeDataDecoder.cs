/*
 * Turns raw AAMVA barcode text into an AAMVAData record. ReadData first reshapes the text with
 * ModifyRawData so the first data element starts its own line, then reads the user code and iin
 * from the header. It then runs DATA_REGEX over the text and hands each code/data pair to
 * ProcessMatch, which compares the code with the virtual code properties and stores the result of
 * the matching Get method in a field. Name parsing, raw-data reshaping and the code properties are
 * virtual, so the shim subclasses can replace single steps. Parsed values are kept in instance
 * fields between these steps and copied into the record at the end.
 */
using System;
using static System.Environment;
using System.Globalization;
using System.Text.RegularExpressions;

namespace RENSATIX.Identification.AAMVA.Barcode
{
    /// <summary>
    /// Base barcode decoder; the shim subclasses shown override ModifyRawData, ParseFullName,
    /// GetFirstName or GetLastName.
    /// </summary>
    internal class AAMVABarcodeDataDecoder : AAMVADataDecoder
    {
        #region Private Fields

        /// <summary>
        /// These fields hold the values parsed by the current ReadData call until they are copied
        /// into the AAMVAData record. lastName, firstName and middleName are internal protected so
        /// that the name-parsing overrides in subclasses can read and set them.
        /// </summary>
        private String state;
        private String city;
        internal protected String lastName;
        internal protected String firstName;
        internal protected String middleName;
        private String address;
        /// <summary>
        /// A Char field holds '\0' when its element is absent.
        /// </summary>
        private Char userCode = '\0';
        private String userId;
        private String dlNumber;
        /// <summary>
        /// DateTime.MinValue means the date element was absent or did not parse.
        /// </summary>
        private DateTime expirationDate = DateTime.MinValue;
        private DateTime birthDate = DateTime.MinValue;
        private String dlNumber2;
        private Char templateVersion = '\0';
        private Char securityVersion = '\0';
        private String postalCode;
        private String _class;
        private String restrictions;
        private String endorsements;
        private Char sex = '\0';
        private String height;
        private String weight;
        private String hairColor;
        private String eyeColor;
        private String utility;
        private String reserved;
        private String errorCorrection;
        private String security;
        private String country;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// ProcessMatch compares these element codes with the Code group of each DATA_REGEX match.
        /// Each field accepts either its code or its Alt code, and because the properties are
        /// virtual, a subclass can map a field to another code.
        /// </summary>
        public virtual String AddressCode
        {
            get { return "DAG"; }
        }

        public virtual String AddressAltCode
        {
            get { return "DAL"; }
        }

        public virtual String CityCode
        {
            get { return "DAI"; }
        }

        public virtual String CityAltCode
        {
            get { return "DAN"; }
        }

        public virtual String StateCode
        {
            get { return "DAJ"; }
        }

        public virtual String StateAltCode
        {
            get { return "DAO"; }
        }

        public virtual String PostalCode
        {
            get { return "DAK"; }
        }

        public virtual String PostalAltCode
        {
            get { return "DAP"; }
        }

        public virtual String SexCode
        {
            get { return "DBC"; }
        }

        public virtual String SexAltCode
        {
            get { return "DBC"; }
        }

        public virtual String DriversLicenseNumberCode
        {
            get { return "DAQ"; }
        }

        public virtual String DriversLicenseNumberAltCode
        {
            get { return "DAQ"; }
        }

        public virtual String BirthDateCode
        {
            get { return "DBB"; }
        }

        public virtual String BirthDateAltCode
        {
            get { return "DBB"; }
        }

        public virtual String ExpirationDateCode
        {
            get { return "DBA"; }
        }

        public virtual String ExpirationDateAltCode
        {
            get { return "DBA"; }
        }

        // Formatted name
        public virtual String FullNameCode
        {
            get { return "DAA"; }
        }

        /// <summary>
        /// DATA_REGEX lets the Code group start with an optional DL, so "DLDAASMITH" on one line
        /// yields the code DLDAA with the data SMITH.
        /// </summary>
        public virtual String FullNameAltCode
        {
            get { return "DLDAA"; }
        }

        public virtual String LastNameCode
        {
            get { return "DAB"; }
        }

        public virtual String LastNameAltCode
        {
            get { return "DCS"; }
        }

        public virtual String FirstNameCode
        {
            get { return "DAC"; }
        }

        public virtual String FirstNameAltCode
        {
            get { return "DCT"; }
        }

        public virtual String MiddleNameCode
        {
            get { return "DAD"; }
        }

        public virtual String MiddleNameAltCode
        {
            get { return "DAD"; }
        }

        public virtual String WeightCode
        {
            get { return "DAW"; }
        }

        public virtual String WeightAltCode
        {
            get { return "DAW"; }
        }

        public virtual String HeightCode
        {
            get { return "DAU"; }
        }

        public virtual String HeightAltCode
        {
            get { return "DAU"; }
        }

        public virtual String EyeColorCode
        {
            get { return "DAY"; }
        }

        public virtual String EyeColorAltCode
        {
            get { return "DAY"; }
        }

        public virtual String HairColorCode
        {
            get { return "DAZ"; }
        }

        public virtual String HairColorAltCode
        {
            get { return "DAZ"; }
        }

        #endregion Public Properties

        #region Methods
        internal override String GetState(String text)
        {
            return text.Trim();
        }

        internal override String GetCity(String text)
        {
            return text.Trim();
        }

        /// <summary>
        /// Splits on '$', dropping empty parts, and takes the second part. "DOE$JANE$Q" gives
        /// "JANE", a lone "JANE" gives "JANE", and an empty or all-'$' value gives an empty string.
        /// </summary>
        internal override String GetFirstName(String text)
        {
            var array = text.Split("$".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (array.Length > 1)
            {
                return array[1].Trim();
            }
            if (array.Length == 1)
            {
                return array[0].Trim();
            }
            return String.Empty;
        }

        /// <summary>
        /// Takes the third '$'-separated part: "DOE$JANE$Q" gives "Q", and "DOE$JANE" gives an
        /// empty string.
        /// </summary>
        internal override String GetMiddleName(String text)
        {
            var array = text.Split("$".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (array.Length > 2)
            {
                return array[2].Trim();
            }
            if (array.Length == 1)
            {
                return array[0].Trim();
            }
            return String.Empty;
        }

        /// <summary>
        /// Takes the first '$'-separated part, so "DOE$JANE" gives "DOE". An empty or all-'$' value
        /// leaves no parts, and indexing [0] then throws IndexOutOfRangeException.
        /// </summary>
        internal override String GetLastName(String text)
        {
            return text.Split("$".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)[0].Trim();
        }

        internal override String GetSuffix(String text)
        {
            return null;
        }

        /// <summary>
        /// Each '$' becomes a line break, so "1 MAIN ST$APT 2" turns into two lines.
        /// </summary>
        internal override String GetAddress(String text)
        {
            return text.Replace("$", NewLine).Trim();
        }

        /// <summary>
        /// IINREGEX expects "ANSI", "ANSI" followed by one whitespace character, or "AAMVA", then
        /// six digits. The first of those digits is the user code, so "ANSI 636014" gives '6'. With
        /// no match, '\0' is returned.
        /// </summary>
        internal override Char GetUserCode(String text)
        {
            var match = Regex.Match(text, Constants.IINREGEX, RegexOptions.Singleline);
            if (!String.IsNullOrEmpty(match.Value))
            {
                return match.Groups["UserCode"].Value[0];
            }
            return '\0';
        }

        /// <summary>
        /// Uses the same pattern as GetUserCode and returns the five digits after the user code.
        /// "ANSI 636014" gives "36014", and no match gives an empty string.
        /// </summary>
        internal override String GetUserId(String text)
        {
            var match = Regex.Match(text, Constants.IINREGEX, RegexOptions.Singleline);
            if (!String.IsNullOrEmpty(match.Value))
            {
                return match.Groups["iin"].Value;
            }
            return String.Empty;
        }

        internal override String GetDriversLicenseNumber(String text)
        {
            return text.Trim();
        }

        /// <summary>
        /// Tries three layouts in turn and returns the first that parses. "2512" read as yyMM gives
        /// 1 December 2025; "12312025" read as MMddyyyy and "20251231" read as yyyyMMdd both give
        /// 31 December 2025. Anything else gives DateTime.MinValue.
        /// </summary>
        internal override DateTime GetExpirationDate(String text)
        {
            // Setting TwoDigitYearMax on a new CultureInfo keeps the change out of the current
            // culture. With 2099, every two-digit year maps into 2000–2099.
            var cultureInfo = new CultureInfo(CultureInfo.CurrentCulture.LCID);
            cultureInfo.Calendar.TwoDigitYearMax = 2099;
            DateTime result;
            // yyMM is tried on the untrimmed text, while the other two layouts use the trimmed
            // text.
            if (DateTime.TryParseExact(text, "yyMM", cultureInfo, DateTimeStyles.None, out result))
            {
                return result;
            }
            DateTime result2;
            if (DateTime.TryParseExact(text.Trim(), "MMddyyyy", cultureInfo, DateTimeStyles.None, out result2))
            {
                return result2;
            }
            DateTime result3;
            if (DateTime.TryParseExact(text.Trim(), "yyyyMMdd", cultureInfo, DateTimeStyles.None, out result3))
            {
                return result3;
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Tries yyyyMMdd, then MMddyyyy, both on trimmed text with the current culture.
        /// </summary>
        internal override DateTime GetBirthDate(String text)
        {
            DateTime result;
            if (DateTime.TryParseExact(text.Trim(), "yyyyMMdd", CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
            {
                return result;
            }
            // If this second parse also fails, TryParseExact leaves result at default(DateTime),
            // which equals DateTime.MinValue, so an unreadable birth date returns that value.
            DateTime.TryParseExact(text.Trim(), "MMddyyyy", CultureInfo.CurrentCulture, DateTimeStyles.None, out result);
            return result;
        }

        internal override String GetDriversLicenseNumber2(String text)
        {
            return text.Trim();
        }

        /// <summary>
        /// Only the first character counts, and empty text throws IndexOutOfRangeException.
        /// GetSecurityVersion and GetSex read their values the same way.
        /// </summary>
        internal override Char GetTemplateVersion(String text)
        {
            return text[0];
        }

        internal override Char GetSecurityVersion(String text)
        {
            return text[0];
        }

        internal override String GetPostalCode(String text)
        {
            return text.Trim();
        }

        internal override String GetClass(String text)
        {
            return text.Trim();
        }

        internal override String GetRestrictions(String text)
        {
            return text.Trim();
        }

        internal override String GetEndorsements(String text)
        {
            return text.Trim();
        }

        internal override Char GetSex(String text)
        {
            return text[0];
        }

        internal override String GetHeight(String text)
        {
            return text.Trim();
        }

        internal override String GetWeight(String text)
        {
            return text.Trim();
        }

        internal override String GetHairColor(String text)
        {
            return text.Trim();
        }

        internal override String GetEyeColor(String text)
        {
            return text.Trim();
        }

        internal override String GetUtility(String text)
        {
            return text.Trim();
        }

        internal override String GetReserved(String text)
        {
            return text.Trim();
        }

        internal override String GetErrorCorrection(String text)
        {
            return text.Trim();
        }

        internal override String GetSecurity(String text)
        {
            return text.Trim();
        }

        /// <summary>
        /// The \k&lt;1&gt; back-reference lazily matches from a DL or ID to the next copy of the
        /// same pair on one line and appends a line break after it. "xDL01DLDAQ9" becomes
        /// "xDL01DL", a new line, then "DAQ9", so DAQ9 begins a line. Otherwise DATA_REGEX, whose
        /// Data group runs to the end of the line, would take "DL0" as a code and absorb the rest
        /// of the line as its data.
        /// </summary>
        internal virtual String ModifyRawData(String rawData)
        {
            return Regex.Replace(rawData, @"(DL|ID).*?\k<1>", "$&" + NewLine);
        }

        /// <summary>
        /// Order matters here. ModifyRawData must run before DATA_REGEX so the header and the first
        /// element sit on separate lines, and the option clean-ups run only after every element is
        /// stored.
        /// </summary>
        public override AAMVAData ReadData(String rawData)
        {
            var modifiedRawData = ModifyRawData(rawData);

            // Clears these fields so that a value absent from this input is not carried over from
            // an earlier call on the same instance.
            security = null;
            securityVersion = '\0';
            reserved = null;
            restrictions = null;
            templateVersion = '\0';
            userId = null;
            userCode = '\0';
            utility = null;
            dlNumber2 = null;
            endorsements = null;
            errorCorrection = null;
            _class = null;
            hairColor = null;
            expirationDate = DateTime.MinValue;

            // The user code and iin come from the header of the reshaped text, and the iin string
            // is then passed to GetCountry.
            userCode = GetUserCode(modifiedRawData);
            userId = GetUserId(modifiedRawData);
            country = GetCountry(userId);

            // DATA_REGEX has no Singleline option, so the Data group stops at the end of a line:
            // "DAQ123" on its own line gives the code "DAQ" and the data "123". Matches reach
            // ProcessMatch in text order, so for a repeated element the later value overwrites the
            // earlier one, except the full name, which ParseFullName reads only while both names
            // are empty.
            foreach (Match item in Regex.Matches(modifiedRawData, Constants.DATA_REGEX))
            {
                ProcessMatch(item);
            }

            // With RemoveNoneMiddleName set, a middle name of "None" in any letter case is cleared
            // to an empty string.
            if (Options.RemoveNoneMiddleName && middleName != null && middleName.ToUpper().Equals("NONE"))
            {
                middleName = String.Empty;
            }

            if (!String.IsNullOrEmpty(postalCode) && Options.RemoveTrailingPostalCodeZeros)
            {
                // Drops a trailing "0000" together with an optional hyphen before it. "97201-0000"
                // and "972010000" both become "97201", while "97201-1234" stays as it is.
                postalCode = Regex.Replace(postalCode, @"-?0000\z", String.Empty);
            }

            return new AAMVAData(state, city, lastName, null, firstName, middleName, address, userCode, userId, dlNumber, expirationDate, birthDate, dlNumber2, templateVersion, securityVersion, postalCode, _class, restrictions, endorsements, sex, height, weight, hairColor, eyeColor, utility, reserved, errorCorrection, security, country);
        }

        /// <summary>
        /// Reads the named groups Code and Data, which DATA_REGEX defines, and passes them on.
        /// </summary>
        void ProcessMatch(Match match)
        {
            var code = match.Groups["Code"].Value;
            var data = match.Groups["Data"].Value;
            ProcessMatch(code, data);
        }

        /// <summary>
        /// Checks the code against each pair of properties in turn. The first hit stores its value
        /// and returns, and a code no branch recognises, such as a header fragment, is ignored.
        /// </summary>
        void ProcessMatch(String code, String data)
        {
            if (code == AddressCode || code == AddressAltCode)
            {
                address = GetAddress(data);
                return;
            }
            if (code == CityCode || code == CityAltCode)
            {
                city = GetCity(data);
                return;
            }
            if (code == StateCode || code == StateAltCode)
            {
                state = GetState(data);
                return;
            }
            if (code == PostalCode || code == PostalAltCode)
            {
                postalCode = GetPostalCode(data);
                return;
            }
            if (code == SexCode || code == PostalAltCode)
            {
                sex = GetSex(data);
                return;
            }
            if (code == DriversLicenseNumberCode || code == DriversLicenseNumberAltCode)
            {
                dlNumber = GetDriversLicenseNumber(data);
                return;
            }
            if (code == BirthDateCode || code == BirthDateAltCode)
            {
                birthDate = GetBirthDate(data);
                return;
            }
            if (code == ExpirationDateCode || code == ExpirationDateAltCode)
            {
                expirationDate = GetExpirationDate(data);
                return;
            }
            // ParseFullName fills names only while firstName and lastName are still empty.
            // Separate name elements that appear earlier therefore take precedence, while ones
            // that appear later overwrite what ParseFullName set.
            if (code == FullNameCode || code == FullNameAltCode)
            {
                ParseFullName(data);
                return;
            }
            // Name data is trimmed here before the Get method splits it on '$'.
            if (code == LastNameCode || code == LastNameAltCode)
            {
                lastName = GetLastName(data.Trim());
                return;
            }
            if (code == FirstNameCode || code == FirstNameAltCode)
            {
                firstName = GetFirstName(data.Trim());
                return;
            }
            if (code == MiddleNameCode || code == MiddleNameAltCode)
            {
                middleName = GetMiddleName(data.Trim());
                return;
            }
            if (code == WeightCode || code == WeightAltCode)
            {
                weight = GetWeight(data);
                return;
            }
            if (code == HeightCode || code == HeightAltCode)
            {
                height = GetHeight(data);
                return;
            }
            if (code == EyeColorCode || code == EyeColorAltCode)
            {
                eyeColor = GetEyeColor(data);
                return;
            }
            if (code == HairColorCode || code == HairColorAltCode)
            {
                hairColor = GetHairColor(data);
            }
        }

        /// <summary>
        /// Runs only while both firstName and lastName are empty; the shim subclasses override it
        /// to read other name orders.
        /// </summary>
        internal protected virtual void ParseFullName(String data)
        {
            if (String.IsNullOrEmpty(firstName) && String.IsNullOrEmpty(lastName))
            {
                // Empty parts are kept, so a comma followed by a space adds an empty part and
                // shifts the later positions.
                var array = data.Split(new Char[]
                {
                    ',',
                    ' '
                });
                // Expects "LAST,FIRST,MIDDLE"; a value with no ',' or ' ' gives a single part,
                // which sets only the last name.
                if (array.Length != 0)
                {
                    // "DOE,JANE,Q" gives first name JANE and middle name Q here, and last name DOE
                    // further down.
                    firstName = array.Length > 1 ? array[1] : firstName;
                    if (array.Length > 2 && !String.IsNullOrEmpty(array[2].Trim()))
                    {
                        middleName = array[2];
                    }
                    if (array.Length > 2 && String.IsNullOrEmpty(array[2].Trim()))
                    {
                        lastName = array[1];
                        return;
                    }
                    lastName = array[0];
                }
            }
        }

        /// <summary>
        /// Does nothing, so barcode dates stay as parsed.
        /// </summary>
        internal override void CompleteBirthAndExpirationDates(ref DateTime birthDate, ref DateTime expirationDate)
        {
        }
        #endregion Methods
    }
}

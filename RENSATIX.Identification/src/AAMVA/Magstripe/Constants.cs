namespace RENSATIX.Identification.AAMVA.Magstripe
{
	internal class Constants
	{
		#region Constructors

		public Constants()
		{
		}

		#endregion

		#region Fields

		/// <summary>
		/// Regex for parsing the AAMVA compliant magstripe card track 1 data.
		/// Track 1 contains name, address information, and the card issuing state.
		/// <remarks>Based on mag stripe track 1 formats F1+F3+IDLinc 7557-2</remarks>
		/// </summary>
		protected internal static readonly string TRACK1REGEX = @"\%(?<state>[\w\s]{2})(?<city>[\w\s]{1,13})(?:\^?)(?<name>[\$\w\s\:\-\,]{1,35})(?:\^)(?<address>[\-\#\$\w\d\s]*)(?:\^?)(?:\s*?)\?";

		/// <summary>
		/// Regex for parsing the AAMVA compliant magstripe card track 2 data.
		/// Track 2 contains DL number, formatting code, etc.
		/// <remarks>Based on complete mag stripe track 2 formats F2+IDLinc 7557-3</remarks>
		/// <remarks>2018_10_01 Version 2.2.1.0 Regex best guess (8.8.2) to include data sep character.</remarks>
		/// </summary>
		protected internal static readonly string TRACK2REGEX = @"\;(?<userCode>[\w\d])(?<userId>[\w\d]{5})(?<dlNumber>[\w\s\d]{1,13})(?:\=)(?<expDate>[\d]{4})(?<birthDate>[\d]{8})(?<dlNumber2>.{0,5})\?";

		/// <summary>
		/// Regex for parsing the AAMVA compliant magstripe card track 3 data.
		/// Track 3 contains other identifying information, like height, eye color, etc.
		/// <remarks>Based on mag stripe track 3 formats F1+F2+F3+IDLinc 7557-3</remarks>
		/// <remarks>2016_08_04 Version 2.0.1.0 Bug fix to post 7557-3 formats</remarks>
		/// </summary>
		protected internal static readonly string TRACK3REGEX = @"(?:\+|\#)(?<templateVersion>.)(?<securityVersion>.)(?<postalCode>[\w\s]{11})(?<class>[\w\s]{2})(?<restrctions>[\w\s]{10})(?<endoresements>[\w\s]{4})(?<sex>[\w\s])(?<height>[\w\d\s]{3})(?<weight>[\w\d\s]{3})(?<hairColor>[\w\s]{3})(?<eyeColor>[\w\s]{3})(?<utility>.{0,10}?)(?<reserved>.{0,16}?)(?<errorCorrection>.{0,6}?)(?<security>.{0,5}?)\?";

		/// <summary>
		/// Captures the five digits after the first digit following ';', e.g. ";636014..." gives
		/// "36014", the same form the shim attributes use as keys.
		/// </summary>
		protected internal static readonly string IINREGEX = @"\;\d(?<iin>\d{5})";
		#endregion Fields
	}
}

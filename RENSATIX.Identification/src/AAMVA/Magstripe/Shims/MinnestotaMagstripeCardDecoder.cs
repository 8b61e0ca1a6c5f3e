/*
 * Reads Minnesota names in two layouts chosen by isNewVersion: last$first$middle when the flag is
 * true, and first-middle-last order when it is false. The flag starts true. ParseTrack3 clears it
 * when track 3 has no match and then returns without throwing, and nothing sets it true again.
 * Names are extracted while track 1 is parsed, before track 3 is examined, so they see the flag
 * left by any earlier ReadData on this instance.
 */
using System;
using System.Text.RegularExpressions;

namespace RENSATIX.Identification.AAMVA.Magstripe.Shims
{
	/// <summary>
	/// Minnesota
	/// <remarks>2018_10_01 Version 2.2.1.0 This is a shim that is for MN cards that have a new version (05/2018) of Track 1 format.</remarks>
	/// </summary>
	[AAMVAShim("36038", Abbreviation = "MN", State = "Minnesota", CardType = AAMVADataType.Magstripe)]
	internal class MinnestotaMagstripeCardDecoder : AAMVAMagstripeDataDecoder
	{
		private bool isNewVersion = true;

		private string[] GetNamesArray(string text)
		{
			if (text.Contains("$"))
			{
				return text.Split('$');
			}
			return text.Split(' ');
		}

		internal override string GetFirstName(string text)
		{
			var nameParts = GetNamesArray(text);
			if (nameParts.Length < 1)
			{
				return null;
			}
			else
			{
				if (isNewVersion)
				{
					return nameParts.Length > 1 ? nameParts[1] : null;
				}
				return nameParts[0];
			}
		}

		internal override string GetMiddleName(string text)
		{
			var nameParts = GetNamesArray(text);
			if (nameParts.Length < 1)
			{
				return null;
			}
			else
			{
				if (nameParts.Length == 3)
				{
					if (isNewVersion)
					{
						return nameParts[2];
					}
					return nameParts[1];
				}
				return null;
			}
		}

		/// <summary>
		/// With two parts, the last name is the first part in the new layout and the second part in
		/// the old one. Any other count gives null.
		/// </summary>
		internal override string GetLastName(string text)
		{
			var nameParts = GetNamesArray(text);
			if (nameParts.Length < 1)
			{
				return null;
			}
			else
			{
				if (nameParts.Length == 3)
				{
					if (isNewVersion)
					{
						return nameParts[0];
					}
					return nameParts[2];
				}
				else if (nameParts.Length == 2)
				{
					if (isNewVersion)
					{
						return nameParts[0];
					}
					return nameParts[1];
				}
				return null;
			}
		}

		internal override void ParseTrack3(MatchCollection matches)
		{
			if (matches.Count == 0)
			{
				isNewVersion = false;
			}
			else
			{
				base.ParseTrack3(matches);
			}
		}
	}
}

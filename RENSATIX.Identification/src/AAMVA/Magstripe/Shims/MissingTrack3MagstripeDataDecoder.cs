/*
 * Decodes cards that have no usable track 3 by making ParseTrack3 do nothing, so the read never
 * fails on that track. The track 3 properties stay unset, and the null postal code also skips the
 * base trailing-zero step. Names split on $ after one trailing $ is dropped: "DOE$JOHN$Q$" gives
 * last DOE, first JOHN and middle Q. The middle name is set only when there are exactly three
 * parts.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace RENSATIX.Identification.AAMVA.Magstripe.Shims
{
	/// <summary>
	/// Iowa
	/// </summary>
	[AAMVAShim("36018", Abbreviation = "IA", State = "Iowa", CardType = AAMVADataType.Magstripe)]
	internal class MissingTrack3MagstripeDataDecoder : AAMVAMagstripeDataDecoder
	{
		private string[] GetNamesArray(string text)
		{
			if (text.EndsWith("$"))
			{
				text = text.Remove(text.Length - 1);
			}
			return text.Split('$');
		}

		internal override string GetFirstName(string text)
		{
			var nameParts = GetNamesArray(text);
			if (nameParts.Length > 1)
			{
				return nameParts[1];
			}
			return null;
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
					return nameParts[2];
				}
				return null;
			}
		}

		internal override string GetLastName(string text)
		{
			var nameParts = GetNamesArray(text);
			if (nameParts.Length < 1)
			{
				return null;
			}
			return nameParts[0];
		}

		internal override void ParseTrack3(MatchCollection matches)
		{
			// Some states do not populate track 3 after the (?) mark. Do nothing for this step.
		}
	}
}

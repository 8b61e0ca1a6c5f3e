// Stand-in for DevExpress XAF (DevExpress.Persistent.Base), not served by any registry: formatting
// of "{Member}" templates against an object's members.
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DevExpress.Persistent.Base
{
	public enum EmptyEntriesMode { Default, RemoveDelimiterWhenEntryIsEmpty, RemoveDelimeterWhenEntryIsEmpty = RemoveDelimiterWhenEntryIsEmpty }

	public static class ObjectFormatter
	{
		static readonly Regex entry = new Regex(@"\{([^{}:]+)(?::([^{}]*))?\}");

		public static string Format(string format, object obj) { return Format(format, obj, EmptyEntriesMode.Default); }

		/// <summary>
		/// Replaces each {Member} (a member path, with an optional :format) by its value. With
		/// RemoveDelimiterWhenEntryIsEmpty an empty entry also takes the text that joins it to the
		/// next entry, so "{First} {Middle} {Last}" gives "Ada Lovelace" without a double space.
		/// </summary>
		public static string Format(string format, object obj, EmptyEntriesMode mode)
		{
			if(format == null) return null;
			var matches = entry.Matches(format).Cast<Match>().ToList();
			var result = new StringBuilder();
			int pos = 0;
			bool previousEmpty = true;
			for(int i = 0; i < matches.Count; i++)
			{
				Match m = matches[i];
				string delimiter = format.Substring(pos, m.Index - pos);
				string value = Value(obj, m.Groups[1].Value.Trim(), m.Groups[2].Success ? m.Groups[2].Value : null);
				bool empty = string.IsNullOrEmpty(value);
				if(mode == EmptyEntriesMode.Default) result.Append(delimiter).Append(value);
				else if(!empty) result.Append(i == 0 || previousEmpty ? (i == 0 ? delimiter : "") : delimiter).Append(value);
				if(!empty) previousEmpty = false;
				pos = m.Index + m.Length;
			}
			result.Append(format.Substring(pos));
			return mode == EmptyEntriesMode.Default ? result.ToString() : result.ToString().Trim();
		}

		static string Value(object obj, string path, string valueFormat)
		{
			object current = obj;
			foreach(string part in path.Split('.'))
			{
				if(current == null) return null;
				var pi = current.GetType().GetProperty(part);
				if(pi == null) return null;
				current = pi.GetValue(current, null);
			}
			if(current == null) return null;
			return valueFormat != null && current is IFormattable f ? f.ToString(valueFormat, null) : current.ToString();
		}
	}
}

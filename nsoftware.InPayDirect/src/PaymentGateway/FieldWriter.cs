using System;
using System.Text;

namespace PaymentGateway {
	/// <summary>
	/// Writes request fields into a record (RecordWriter2) or a text buffer (TextBuffer): raw text
	/// and bytes, fixed-width fields, XML elements; and sets validated values into buffers.
	/// </summary>
	internal static class FieldWriter {
		private static bool escapeXml = true;

		private static int Put(object target, string text) {
			RecordWriter2 record = target as RecordWriter2;
			if (record != null) return record.r(text);
			TextBuffer buffer = target as TextBuffer;
			if (buffer != null) return buffer.f(text);
			throw new EngineException(-1, "Cannot write to " + (target == null ? "null" : target.GetType().Name) + ".");
		}

		/// <summary>
		/// <paramref name="text"/> fitted to <paramref name="width"/>: mode 1 pads on the right
		/// (left-justified), mode 2 pads on the left (right-justified), mode 0 only cuts.
		/// </summary>
		internal static string Fit(string text, int width, char pad, int mode) {
			if (text == null) text = "";
			if (text.Length > width) return mode == 2 ? text.Substring(text.Length - width) : text.Substring(0, width);
			if (mode == 1) return text.PadRight(width, pad);
			if (mode == 2) return text.PadLeft(width, pad);
			return text;
		}

		/// <summary>Appends text.</summary>
		public static int B(object target, string text) {
			return Put(target, text);
		}

		/// <summary>Appends one byte (a separator such as FS, 28).</summary>
		public static int E(object target, int value) {
			return Put(target, ((char)(value & 255)).ToString());
		}

		public static int v(object target, char value) {
			return Put(target, value.ToString());
		}

		/// <summary>A left-justified, space-padded field of <paramref name="width"/> characters.</summary>
		public static int Y(object target, string text, int width) {
			return Put(target, Fit(text, width, ' ', 1));
		}

		/// <summary>A right-justified, zero-padded field of <paramref name="width"/> characters.</summary>
		public static int a(object target, string text, int width) {
			return Put(target, Fit(text, width, '0', 2));
		}

		public static int a(object target, TextBuffer text, int width) {
			return a(target, text.S(), width);
		}

		/// <summary>A number, zero-padded to <paramref name="width"/> digits.</summary>
		public static int O(object target, int value, int width) {
			return Put(target, Fit(value.ToString(), width, '0', 2));
		}

		public static int s(object target, long value, int width) {
			return Put(target, Fit(value.ToString(), width, '0', 2));
		}

		/// <summary>A left-justified, space-padded field.</summary>
		public static int L(object target, string text, int width) {
			return Put(target, Fit(text, width, ' ', 1));
		}

		/// <summary>A field of <paramref name="width"/> characters padded with <paramref name="pad"/> as <paramref name="mode"/> says (see Fit).</summary>
		public static int L(object target, string text, int width, char pad, int mode) {
			return Put(target, Fit(text, width, pad, mode));
		}

		public static int L(object target, TextBuffer text, int width) {
			return L(target, text.S(), width);
		}

		public static int L(object target, TextBuffer text, int width, char pad, int mode) {
			return L(target, text.S(), width, pad, mode);
		}

		public static int L(object target, int value, int width, char pad, int mode) {
			return L(target, value.ToString(), width, pad, mode);
		}

		public static int L(object target, long value, int width, char pad, int mode) {
			return L(target, value.ToString(), width, pad, mode);
		}

		/// <summary>
		/// Closes a framed record whose last byte is ETX: appends the LRC, the XOR of every byte
		/// after the leading STX up to and including ETX.
		/// </summary>
		public static int g(object target) {
			byte[] data;
			RecordWriter2 record = target as RecordWriter2;
			data = record != null ? record.h() : ((TextBuffer)target).B();
			int lrc = 0;
			for (int i = 1; i < data.Length; i++) lrc ^= data[i];
			return E(target, lrc);
		}

		/// <summary>A tagged value: the tag, the value's length in three digits, the value.</summary>
		public static int Q(object target, string tag, string value) {
			if (value == null) value = "";
			return Put(target, tag + value.Length.ToString("000") + value);
		}

		/// <summary>Whether XML values are escaped.</summary>
		public static int O(bool value) {
			escapeXml = value;
			return 0;
		}

		private static string Escape(string value) {
			if (!escapeXml || value == null) return value;
			return value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
		}

		/// <summary>Appends the element &lt;name&gt;value&lt;/name&gt;; an empty value writes nothing.</summary>
		public static int p(object target, string name, string value) {
			return p(target, name, value, false);
		}

		public static int p(object target, string name, string value, bool writeEmpty) {
			if (!writeEmpty && (value == null || value.Length == 0)) return 0;
			return Put(target, "<" + name + ">" + Escape(value) + "</" + name + ">");
		}

		/// <summary>Appends a number element.</summary>
		public static int h(object target, string name, int value) {
			return p(target, name, value.ToString(), true);
		}

		public static int X(object target, string name, TextBuffer value) {
			return p(target, name, value == null ? "" : value.S());
		}

		/// <summary>Whether <paramref name="value"/> is made of digits only.</summary>
		public static bool Z(string value) {
			if (value == null) return false;
			foreach (char c in value) if (c < '0' || c > '9') return false;
			return true;
		}

		public static bool nL(char value) {
			return value >= '0' && value <= '9';
		}

		/// <summary>
		/// The CVPresence value of a Global Payments request for a card's CVV presence: 0 not
		/// provided, 1 provided, 2 illegible, 3 not on the card.
		/// </summary>
		public static string nq(int cvvPresence) {
			switch (cvvPresence) {
			case 1: return "Submitted";
			case 2: return "Illegible";
			case 3: return "NotPresent";
			default: return "NotSubmitted";
			}
		}

		/// <summary>
		/// The EntryMode value of a Global Payments request for a card's entry data source: the
		/// track sources (0, 1, 5, 6, 9) are swiped, the others keyed.
		/// </summary>
		public static string nw(int entryDataSource) {
			return CardData2.IsCardPresentSource(entryDataSource) ? "Manual" : "Swiped";
		}

		/// <summary>
		/// The POS entry mode of a card's entry data source: keyed sources "01", track sources
		/// "90" (the codes the EBT request writes for the same cases), any other source its number
		/// in two digits.
		/// </summary>
		public static string nY(int entryDataSource) {
			if (CardData2.IsCardPresentSource(entryDataSource)) return "01";
			if (CardData2.IsTrack1Source(entryDataSource) || CardData2.IsTrack2Source(entryDataSource)) return "90";
			return entryDataSource.ToString("00");
		}

		/// <summary>
		/// The account data source code of an entry data source. No processor table is known here,
		/// so the source number is sent as it is.
		/// </summary>
		public static string ne(int entryDataSource) {
			return entryDataSource.ToString();
		}

		/// <summary>The data type digit of an entry data source: the source number, as ne.</summary>
		public static string FromInt(int entryDataSource) {
			return ne(entryDataSource);
		}

		/// <summary>
		/// The CVV presence indicator of a host request. No processor table is known here, so
		/// the presence value (0 not provided, 1 provided, 2 illegible, 3 not on the card) is sent
		/// as its digit.
		/// </summary>
		public static string nJ(int cvvPresence) {
			return cvvPresence.ToString();
		}

		/// <summary>The entry mode of a Paymentech request for an entry data source: the source number, as ne.</summary>
		public static string nu(int entryDataSource) {
			return ne(entryDataSource);
		}

		public static string nm(int cvvPresence) {
			return nJ(cvvPresence);
		}

		/// <summary>Track 1 data without its start (%) and end (?) sentinels, into <paramref name="track"/>.</summary>
		public static int c(string trackData, TextBuffer track) {
			string text = (trackData ?? "").Trim();
			if (text.StartsWith("%")) text = text.Substring(1);
			int end = text.IndexOf('?');
			if (end >= 0) text = text.Substring(0, end);
			return track.g(text);
		}

		/// <summary>Track 2 data without its start (;) and end (?) sentinels, into <paramref name="track"/>.</summary>
		public static int D(string trackData, TextBuffer track) {
			string text = (trackData ?? "").Trim();
			if (text.StartsWith(";")) text = text.Substring(1);
			int end = text.IndexOf('?');
			if (end >= 0) text = text.Substring(0, end);
			return track.g(text);
		}

		/// <summary>The account number of track 1 data: the characters after the format code, up to the first '^'.</summary>
		public static int a(TextBuffer target, string track1) {
			string text = (track1 ?? "").Trim().TrimStart('%');
			if (text.Length > 0 && char.IsLetter(text[0])) text = text.Substring(1);
			int end = text.IndexOf('^');
			return target.g(end >= 0 ? text.Substring(0, end) : text);
		}

		/// <summary>The account number of track 2 data: the digits before '='.</summary>
		public static int W(TextBuffer target, string track2) {
			string text = (track2 ?? "").Trim().TrimStart(';');
			int end = text.IndexOf('=');
			return target.g(end >= 0 ? text.Substring(0, end) : text);
		}

		/// <summary>Appends the text of <paramref name="value"/>.</summary>
		public static int g(object target, TextBuffer value) {
			return Put(target, value.S());
		}

		/// <summary>The card type code of <paramref name="card"/>, from its number or its track data.</summary>
		public static int c(CardData2 card) {
			if (card.IsCardPresent()) return CardBrand.O(card.AccountNumber());
			return CardBrand.FromTrack(card.Track1());
		}

		/// <summary>Sets <paramref name="target"/>; a value longer than <paramref name="maxLength"/> is an error.</summary>
		public static int W(TextBuffer target, string value, int maxLength) {
			if (value != null && value.Length > maxLength) {
				throw new EngineException(501, "Value too long: the maximum length is " + maxLength + ".");
			}
			return target.g(value);
		}

		private static void Check(string value, int type) {
			if (value == null) return;
			foreach (char c in value) {
				if (type == 1 && !(c >= '0' && c <= '9')) throw new EngineException(502, "Value must be numeric.");
				if (type == 2 && !char.IsLetterOrDigit(c)) throw new EngineException(502, "Value must be alphanumeric.");
			}
		}

		/// <summary>
		/// Sets <paramref name="target"/> after checking the length and the kind of characters:
		/// type 1 digits only, 2 letters and digits, 0 anything.
		/// </summary>
		public static int B(TextBuffer target, string value, int maxLength, int type) {
			Check(value, type);
			return W(target, value, maxLength);
		}

		/// <summary>As B, with a least length too; an empty value is always allowed.</summary>
		public static int D(TextBuffer target, string value, int minLength, int maxLength, int type) {
			if (value != null && value.Length > 0 && value.Length < minLength) {
				throw new EngineException(501, "Value too short: the minimum length is " + minLength + ".");
			}
			return B(target, value, maxLength, type);
		}

		/// <summary>Sets <paramref name="target"/> to <paramref name="value"/> without the characters in <paramref name="remove"/>.</summary>
		public static int D(TextBuffer target, string value, string remove) {
			StringBuilder kept = new StringBuilder();
			foreach (char c in value ?? "") if ((remove ?? "").IndexOf(c) < 0) kept.Append(c);
			return target.g(kept.ToString());
		}

		/// <summary>Sets item <paramref name="index"/> of <paramref name="list"/>, checked as <see cref="B(TextBuffer, string, int, int)"/>.</summary>
		public static int h(FieldList list, int index, string value, int maxLength, int type) {
			Check(value, type);
			if (value != null && value.Length > maxLength) {
				throw new EngineException(501, "Value too long: the maximum length is " + maxLength + ".");
			}
			return list.L(index, value ?? "");
		}

		/// <summary>Sets a number from 0 to <paramref name="maximum"/>.</summary>
		public static int SetNumber(TextBuffer target, int value, int maximum) {
			if (value < 0 || value > maximum) throw new EngineException(502, "Value out of range: 0 to " + maximum + ".");
			return target.g(value.ToString());
		}
	}

	/// <summary>
	/// The same writer as FieldWriter, held by an engine as its formatter.
	/// </summary>
	internal sealed class StringHelper {
		public StringHelper() {
		}

		/// <summary>Sets a number from 0 to <paramref name="maximum"/> (FieldWriter.SetNumber).</summary>
		public int g(TextBuffer target, int value, int maximum) { return FieldWriter.SetNumber(target, value, maximum); }

		/// <summary>The whole number in <paramref name="value"/>; 0 when it holds none.</summary>
		public int D(string value) {
			int result;
			return int.TryParse(value == null ? "" : value.Trim(), out result) ? result : 0;
		}

		/// <summary>The length of <paramref name="value"/>; 0 for null.</summary>
		public int ni(string value) {
			return value == null ? 0 : value.Length;
		}

		/// <summary>Whether <paramref name="value"/> is a digit.</summary>
		public bool nb(char value) {
			return FieldWriter.nL(value);
		}

		/// <summary>A left-justified, space-padded field of the text of <paramref name="value"/>.</summary>
		public int I(object target, RecordWriter2 value, int width) {
			return FieldWriter.Y(target, value.c(), width);
		}

		/// <summary>Escapes the XML special characters of <paramref name="record"/> in place.</summary>
		public int u(RecordWriter2 record) {
			return record.h(record.c().Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;"));
		}

		/// <summary>Turns the XML entities of <paramref name="record"/> back into characters, in place.</summary>
		public int X(RecordWriter2 record) {
			return record.h(record.c().Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&"));
		}

		public int B(object target, string text) { return FieldWriter.B(target, text); }
		public int E(object target, int value) { return FieldWriter.E(target, value); }
		public int v(object target, char value) { return FieldWriter.v(target, value); }
		public int Y(object target, string text, int width) { return FieldWriter.Y(target, text, width); }
		public int a(object target, string text, int width) { return FieldWriter.a(target, text, width); }
		public int O(object target, int value, int width) { return FieldWriter.O(target, value, width); }
		public int s(object target, long value, int width) { return FieldWriter.s(target, value, width); }
		public int L(object target, string text, int width, char pad, int mode) { return FieldWriter.L(target, text, width, pad, mode); }
		public int L(object target, string text, int width) { return FieldWriter.L(target, text, width); }
		public int L(object target, TextBuffer text, int width) { return FieldWriter.L(target, text, width); }
		/// <summary>A left-justified, space-padded field of the text in <paramref name="text"/>.</summary>
		public int u(object target, TextBuffer text, int width) { return FieldWriter.Y(target, text.S(), width); }
		public int L(object target, TextBuffer text, int width, char pad, int mode) { return FieldWriter.L(target, text, width, pad, mode); }
		public int a(object target, TextBuffer text, int width) { return FieldWriter.a(target, text, width); }
		public int L(object target, int value, int width, char pad, int mode) { return FieldWriter.L(target, value, width, pad, mode); }
		public int L(object target, long value, int width, char pad, int mode) { return FieldWriter.L(target, value, width, pad, mode); }
		public int g(object target) { return FieldWriter.g(target); }
		public int O(bool value) { return FieldWriter.O(value); }
		public int p(object target, string name, string value) { return FieldWriter.p(target, name, value); }
		public int h(object target, string name, int value) { return FieldWriter.h(target, name, value); }
		public int X(object target, string name, TextBuffer value) { return FieldWriter.X(target, name, value); }
		public int W(TextBuffer target, string value, int maxLength) { return FieldWriter.W(target, value, maxLength); }
		public int B(TextBuffer target, string value, int maxLength, int type) { return FieldWriter.B(target, value, maxLength, type); }
		public int D(TextBuffer target, string value, int minLength, int maxLength, int type) { return FieldWriter.D(target, value, minLength, maxLength, type); }
		public bool Z(string value) { return FieldWriter.Z(value); }
		public bool nL(char value) { return FieldWriter.nL(value); }
	}
}

namespace PaymentGateway {
	/// <summary>
	/// Writes the numbered request fields of the host-capture gateway: &lt;A1&gt;value&lt;/A1&gt;,
	/// always, an empty value too, so the field list is the same from one request to the next.
	/// </summary>
	internal static class FieldWriter2 {
		public static int f(TextBuffer target, string name, object value) {
			string text = value == null ? "" : value.ToString();
			return target.f("<" + name + ">" + text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;") + "</" + name + ">");
		}

		public static int u(TextBuffer target, string name, object value) {
			return f(target, name, value);
		}
	}
}

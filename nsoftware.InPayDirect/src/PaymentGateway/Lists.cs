using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace PaymentGateway {
	/// <summary>
	/// Cuts a text into fields at any of a set of separators, one field per call. Bytes map one to
	/// one onto characters, so byte separators such as FS (28) work on record text.
	/// </summary>
	internal sealed class CsvSplitter {
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
		private string text = "";
		private char[] separators = new char[0];
		private int position = 0;
		private bool skipEmpty = false;
		private bool done = true;

		public CsvSplitter() {
		}

		private int Load(string value, char[] separatorChars) {
			text = value ?? "";
			separators = separatorChars;
			position = 0;
			done = false;
			return 0;
		}

		private static char[] ToChars(byte[] bytes) {
			char[] chars = new char[bytes.Length];
			for (int i = 0; i < bytes.Length; i++) chars[i] = (char)bytes[i];
			return chars;
		}

		/// <summary>Splits <paramref name="value"/> at any character of <paramref name="separatorChars"/>.</summary>
		public int D(string value, string separatorChars) {
			return Load(value, (separatorChars ?? "").ToCharArray());
		}

		public int b(string value, byte[] separatorBytes) {
			return Load(value, ToChars(separatorBytes));
		}

		public int b(byte[] value, byte[] separatorBytes) {
			return Load(value == null ? "" : Latin1.GetString(value), ToChars(separatorBytes));
		}

		public int i(string value, int length, byte[] separatorBytes) {
			if (value != null && length < value.Length) value = value.Substring(0, length);
			return Load(value, ToChars(separatorBytes));
		}

		/// <summary>Whether empty fields are skipped.</summary>
		public int J(bool value) {
			skipEmpty = value;
			return 0;
		}

		/// <summary>Whether another field follows.</summary>
		public bool u() {
			if (done) return false;
			if (!skipEmpty) return true;
			int p = position;
			while (p <= text.Length) {
				int end = text.IndexOfAny(separators, p);
				if (end < 0) end = text.Length;
				if (end > p) return true;
				p = end + 1;
			}
			return false;
		}

		/// <summary>The next field; "" when there is none.</summary>
		public string O() {
			return E(null);
		}

		/// <summary>The next field, cut at any of <paramref name="separatorBytes"/> (or the current separators when null).</summary>
		public string E(byte[] separatorBytes) {
			char[] cut = separatorBytes == null ? separators : ToChars(separatorBytes);
			while (!done) {
				int end = cut.Length == 0 ? -1 : text.IndexOfAny(cut, position);
				string field;
				if (end < 0) {
					field = text.Substring(Math.Min(position, text.Length));
					done = true;
				}
				else {
					field = text.Substring(position, end - position);
					position = end + 1;
				}
				if (!skipEmpty || field.Length > 0) return field;
			}
			return "";
		}
	}

	/// <summary>
	/// A growable list of text values, read back as text or as numbers.
	/// </summary>
	internal sealed class FieldList {
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
		private List<string> items = new List<string>();

		public FieldList() {
		}

		/// <summary>Adds a value.</summary>
		public int l(string value) {
			items.Add(value ?? "");
			return items.Count - 1;
		}

		/// <summary>Adds the first <paramref name="length"/> characters of <paramref name="value"/>.</summary>
		public int h(string value, int length) {
			if (value == null) value = "";
			return l(length < value.Length ? value.Substring(0, Math.Max(length, 0)) : value);
		}

		public int Add(string value, int length) {
			return h(value, length);
		}

		public int Add(byte[] value, int length) {
			return l(value == null ? "" : Latin1.GetString(value, 0, Math.Min(length, value.Length)));
		}

		/// <summary>The value at <paramref name="index"/>.</summary>
		public string k(int index) {
			return items[index];
		}

		/// <summary>The value at <paramref name="index"/> as a number; 0 when it is not one.</summary>
		public int h(int index) {
			int result;
			return int.TryParse(items[index], out result) ? result : 0;
		}

		public int GetElementLength(int index) {
			return items[index].Length;
		}

		/// <summary>The number of values.</summary>
		public int r() {
			return items.Count;
		}

		public string[] h() {
			return items.ToArray();
		}

		public int c() {
			items.Clear();
			return 0;
		}

		/// <summary>Sets the number of values, adding empty ones or dropping the last ones.</summary>
		public int D(int count) {
			while (items.Count < count) items.Add("");
			if (items.Count > count) items.RemoveRange(count, items.Count - count);
			return 0;
		}

		public int L(int index, string value) {
			if (index >= items.Count) D(index + 1);
			items[index] = value ?? "";
			return 0;
		}

		public int A(int index, int value) {
			return L(index, value.ToString());
		}
	}

	/// <summary>
	/// A growable list of engine objects; the public lists wrap it directly.
	/// </summary>
	internal sealed class ObjectList : ArrayList {
		public ObjectList() {
		}

		public object Get(int index) {
			return this[index];
		}

		/// <summary>The number of objects.</summary>
		public int l() {
			return Count;
		}

		/// <summary>Removes the object at <paramref name="index"/>.</summary>
		public int c(int index) {
			RemoveAt(index);
			return 0;
		}

		/// <summary>Sets the number of objects, adding empty places or dropping the last ones.</summary>
		public int SetCount(int count) {
			while (Count < count) Add(null);
			if (Count > count) RemoveRange(count, Count - count);
			return 0;
		}
	}
}

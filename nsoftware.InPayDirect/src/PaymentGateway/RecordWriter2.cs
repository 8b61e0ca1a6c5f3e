using System;
using System.Collections.Generic;
using System.Text;

namespace PaymentGateway {
	/// <summary>
	/// A byte record as the processors' host formats want it: text, separator bytes and
	/// fixed-width fields, appended in order. Characters map one to one onto bytes 0 to 255.
	/// </summary>
	internal sealed class RecordWriter2 {
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
		private List<byte> data = new List<byte>();

		public RecordWriter2() {
		}

		/// <summary>The number of bytes.</summary>
		public int J() {
			return data.Count;
		}

		/// <summary>The bytes.</summary>
		public byte[] h() {
			return data.ToArray();
		}

		/// <summary>The bytes as text.</summary>
		public string c() {
			return Latin1.GetString(data.ToArray());
		}

		/// <summary>Replaces the record with <paramref name="text"/>.</summary>
		public int h(string text) {
			data.Clear();
			return r(text);
		}

		public int h(TextBuffer text) {
			return h(text.S());
		}

		/// <summary>Replaces the record with at most the first <paramref name="count"/> characters of <paramref name="text"/>.</summary>
		public int E(string text, int count) {
			if (text == null) text = "";
			return h(count < text.Length ? text.Substring(0, Math.Max(count, 0)) : text);
		}

		/// <summary>Replaces the record with a copy of <paramref name="other"/>.</summary>
		public int KZ(RecordWriter2 other) {
			data = new List<byte>(other.data);
			return 0;
		}

		public int y() {
			data.Clear();
			return 0;
		}

		public int r(string text) {
			if (text != null) data.AddRange(Latin1.GetBytes(text));
			return 0;
		}

		/// <summary>Removes white space at both ends.</summary>
		public int r() {
			return h(c().Trim());
		}

		public int Z(int value) {
			data.Add((byte)value);
			return 0;
		}

		public int f(char value) {
			data.Add((byte)value);
			return 0;
		}

		/// <summary>Appends a number in decimal.</summary>
		public int a(int value) {
			return r(value.ToString());
		}

		/// <summary>The whole number the record holds; 0 when it holds none.</summary>
		public int a() {
			int result;
			return int.TryParse(c().Trim(), out result) ? result : 0;
		}

		public int N(byte[] bytes) {
			if (bytes != null) data.AddRange(bytes);
			return 0;
		}

		public int p(byte[] bytes, int count) {
			for (int i = 0; i < count && bytes != null && i < bytes.Length; i++) data.Add(bytes[i]);
			return 0;
		}

		/// <summary>Appends <paramref name="count"/> bytes of value <paramref name="value"/>.</summary>
		public int v(int count, int value) {
			for (int i = 0; i < count; i++) data.Add((byte)value);
			return 0;
		}

		public int u(int count, char value) {
			return v(count, value);
		}

		private static string Fit(string text, int width, char pad, bool right) {
			if (text == null) text = "";
			if (text.Length > width) return right ? text.Substring(text.Length - width) : text.Substring(0, width);
			return right ? text.PadLeft(width, pad) : text.PadRight(width, pad);
		}

		/// <summary>A field of <paramref name="width"/> characters: a '0' pad right-justifies, any other pad left-justifies.</summary>
		public int N(string text, int width, char pad) {
			return r(Fit(text, width, pad, pad == '0'));
		}

		public int N(int value, int width, char pad) {
			return N(value.ToString(), width, pad);
		}

		/// <summary>A left-justified field of <paramref name="width"/> characters.</summary>
		public int I(string text, int width, char pad) {
			return r(Fit(text, width, pad, false));
		}

		/// <summary>A right-justified field of <paramref name="width"/> characters.</summary>
		public int b(string text, int width, char pad) {
			return r(Fit(text, width, pad, true));
		}

		public int b(int value, int width, char pad) {
			return b(value.ToString(), width, pad);
		}

		/// <summary>A left-justified, space-padded field.</summary>
		public int k(string text, int width) {
			return r(Fit(text, width, ' ', false));
		}

		/// <summary>A right-justified, zero-padded field.</summary>
		public int l(string text, int width) {
			return r(Fit(text, width, '0', true));
		}

		/// <summary>A left-justified, space-padded field.</summary>
		public int h(string text, int width) {
			return k(text, width);
		}

		/// <summary>The byte at <paramref name="index"/>, as a character.</summary>
		public char Vf(int index) {
			return (char)data[index];
		}

		/// <summary>The text from <paramref name="start"/> on.</summary>
		public string Vh(int start) {
			return start >= data.Count ? "" : Latin1.GetString(data.ToArray(), start, data.Count - start);
		}

		public int Kf(int value) {
			return data.IndexOf((byte)value);
		}

		public int Q(int value, int start) {
			return start >= data.Count ? -1 : data.IndexOf((byte)value, Math.Max(start, 0));
		}

		public bool Ka(string text) {
			return c().StartsWith(text ?? "", StringComparison.Ordinal);
		}

		public bool KN(string text) {
			return c() == (text ?? "");
		}

		/// <summary>Removes the first <paramref name="count"/> bytes.</summary>
		public int @or(int count) {
			data.RemoveRange(0, Math.Min(Math.Max(count, 0), data.Count));
			return 0;
		}

		/// <summary>Keeps the bytes from <paramref name="start"/> up to, not including, <paramref name="end"/>.</summary>
		public int f(int start, int end) {
			end = Math.Min(end, data.Count);
			start = Math.Max(start, 0);
			data = end > start ? data.GetRange(start, end - start) : new List<byte>();
			return 0;
		}

		/// <summary>Replaces the record with the Base64 text of the first <paramref name="count"/> bytes.</summary>
		public int M(byte[] bytes, int count) {
			return h(Convert.ToBase64String(bytes, 0, count));
		}

		/// <summary>Replaces Base64 text with the bytes it stands for.</summary>
		public int M() {
			data = new List<byte>(Convert.FromBase64String(c()));
			return 0;
		}

		/// <summary>Replaces the record with the upper-case hex digits of its bytes.</summary>
		public int g() {
			StringBuilder hex = new StringBuilder(data.Count * 2);
			foreach (byte value in data) hex.Append(value.ToString("X2"));
			return h(hex.ToString());
		}
	}
}

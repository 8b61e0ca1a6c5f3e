using System;
using System.Text;

namespace PaymentGateway {
	/// <summary>
	/// The engines' growable text: fields are built, cut and compared in it. Bytes map one to one
	/// onto characters 0 to 255, so binary data passes through unchanged.
	/// </summary>
	internal sealed class TextBuffer {
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
		private StringBuilder text = new StringBuilder();

		public TextBuffer() {
		}

		public override string ToString() {
			return text.ToString();
		}

		/// <summary>The text.</summary>
		public string S() {
			return text.ToString();
		}

		/// <summary>Replaces the text; null empties it.</summary>
		public int g(string value) {
			text.Length = 0;
			if (value != null) text.Append(value);
			return 0;
		}

		/// <summary>Lower-cases the text.</summary>
		public int g() {
			return g(text.ToString().ToLowerInvariant());
		}

		/// <summary>Copies the text of another buffer.</summary>
		public int tH(TextBuffer other) {
			return g(other == null ? null : other.S());
		}

		/// <summary>A new buffer holding a copy of the text of <paramref name="other"/>.</summary>
		public static TextBuffer Copy(TextBuffer other) {
			TextBuffer copy = new TextBuffer();
			copy.tH(other);
			return copy;
		}

		/// <summary>Empties the buffer.</summary>
		public int q() {
			text.Length = 0;
			return 0;
		}

		/// <summary>Overwrites the characters before emptying, for keys and PINs.</summary>
		public int y() {
			for (int i = 0; i < text.Length; i++) text[i] = '\0';
			text.Length = 0;
			return 0;
		}

		/// <summary>The length.</summary>
		public int v() {
			return text.Length;
		}

		/// <summary>Replaces the text with at most the first <paramref name="count"/> characters of <paramref name="value"/>.</summary>
		public int v(string value, int count) {
			if (value == null) value = "";
			return g(count < value.Length ? value.Substring(0, Math.Max(count, 0)) : value);
		}

		public int f(string value) {
			if (value != null) text.Append(value);
			return 0;
		}

		public int D(char value) {
			text.Append(value);
			return 0;
		}

		/// <summary>Appends a number in decimal.</summary>
		public int y(int value) {
			text.Append(value);
			return 0;
		}

		public int p(long value) {
			text.Append(value);
			return 0;
		}

		/// <summary>Appends one byte.</summary>
		public int o(int value) {
			text.Append((char)(value & 255));
			return 0;
		}

		/// <summary>Appends <paramref name="value"/> cut or padded with spaces to exactly <paramref name="count"/> characters.</summary>
		public int Q(string value, int count) {
			if (value == null) value = "";
			if (count <= 0) return 0;
			text.Append(value.Length >= count ? value.Substring(0, count) : value.PadRight(count));
			return 0;
		}

		/// <summary>Pads the text on the left with <paramref name="pad"/> to <paramref name="width"/> characters.</summary>
		public int J(int width, char pad) {
			if (text.Length < width) text.Insert(0, new string(pad, width - text.Length));
			return 0;
		}

		public bool c(string value) {
			return text.ToString() == (value ?? "");
		}

		public bool l(string value) {
			return string.Equals(text.ToString(), value ?? "", StringComparison.OrdinalIgnoreCase);
		}

		public bool e(string value) {
			return text.ToString().StartsWith(value ?? "", StringComparison.Ordinal);
		}

		public bool q(string value) {
			return text.ToString().EndsWith(value ?? "", StringComparison.Ordinal);
		}

		public bool tp(string value) {
			return text.ToString().IndexOf(value ?? "", StringComparison.Ordinal) >= 0;
		}

		/// <summary>The leading whole number of the text, 0 when it has none.</summary>
		public int h() {
			string s = text.ToString().Trim();
			int end = 0;
			if (end < s.Length && (s[end] == '-' || s[end] == '+')) end++;
			while (end < s.Length && char.IsDigit(s[end])) end++;
			int result;
			return int.TryParse(s.Substring(0, end), out result) ? result : 0;
		}

		/// <summary>The text from <paramref name="start"/> on; empty past the end.</summary>
		public string tV(int start) {
			return start >= text.Length ? "" : text.ToString(Math.Max(start, 0), text.Length - Math.Max(start, 0));
		}

		public char tm(int index) {
			return text[index];
		}

		/// <summary>Removes white space at both ends.</summary>
		public int t() {
			return g(text.ToString().Trim());
		}

		/// <summary>Removes the first <paramref name="count"/> characters.</summary>
		public int tU(int count) {
			text.Remove(0, Math.Min(Math.Max(count, 0), text.Length));
			return 0;
		}

		/// <summary>Keeps the first <paramref name="length"/> characters.</summary>
		public int ta(int length) {
			if (length >= 0 && length < text.Length) text.Length = length;
			return 0;
		}

		/// <summary>Keeps the characters from <paramref name="start"/> up to, not including, <paramref name="end"/>.</summary>
		public int o(int start, int end) {
			end = Math.Min(end, text.Length);
			start = Math.Max(start, 0);
			return g(end > start ? text.ToString(start, end - start) : "");
		}

		public int b(string value) {
			return text.ToString().IndexOf(value ?? "", StringComparison.Ordinal);
		}

		public int b(char value) {
			return text.ToString().IndexOf(value);
		}

		public int w(string value, int start) {
			return start > text.Length ? -1 : text.ToString().IndexOf(value ?? "", start, StringComparison.Ordinal);
		}

		public int Z(char value) {
			return text.ToString().IndexOf(value);
		}

		public int s(char value, int start) {
			return start > text.Length ? -1 : text.ToString().IndexOf(value, start);
		}

		public int ty(char value) {
			return text.ToString().LastIndexOf(value);
		}

		public int tf(int value) {
			return text.ToString().IndexOf((char)value);
		}

		/// <summary>Removes every occurrence of <paramref name="value"/>.</summary>
		public int tJ(char value) {
			return g(text.ToString().Replace(value.ToString(), ""));
		}

		public int k(string oldValue, string newValue) {
			if (!string.IsNullOrEmpty(oldValue)) text.Replace(oldValue, newValue ?? "");
			return 0;
		}

		public byte[] B() {
			return Latin1.GetBytes(text.ToString());
		}

		public int a(byte[] data) {
			text.Length = 0;
			return t(data);
		}

		public int t(byte[] data) {
			if (data != null) text.Append(Latin1.GetString(data));
			return 0;
		}

		public int x(byte[] data, int count) {
			if (data != null) text.Append(Latin1.GetString(data, 0, Math.Min(count, data.Length)));
			return 0;
		}

		/// <summary>Replaces Base64 text with the bytes it stands for.</summary>
		public int f() {
			return a(Convert.FromBase64String(text.ToString()));
		}

		/// <summary>Replaces the text with the upper-case hex digits of its bytes.</summary>
		public int j() {
			byte[] data = B();
			StringBuilder hex = new StringBuilder(data.Length * 2);
			foreach (byte value in data) hex.Append(value.ToString("X2"));
			return g(hex.ToString());
		}
	}
}

using System;
using System.Text;

namespace PaymentGateway {
	/// <summary>
	/// Conversions between text and bytes (one character a byte, 0 to 255) and the encodings the
	/// engines use for keys and binary fields: scheme 1 is hex, scheme 8 is Base64.
	/// </summary>
	internal static class KeyEncoding {
		private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

		/// <summary>The text of <paramref name="data"/>.</summary>
		public static string kH(byte[] data) {
			return data == null ? "" : Latin1.GetString(data);
		}

		/// <summary>The bytes of <paramref name="text"/>.</summary>
		public static byte[] kt(string text) {
			return Latin1.GetBytes(text ?? "");
		}

		/// <summary>The text of the bytes from <paramref name="start"/> up to, not including, <paramref name="end"/>.</summary>
		public static string q(byte[] data, int start, int end) {
			return Latin1.GetString(data, start, end - start);
		}

		public static string q(string text, int start, int end) {
			return text.Substring(start, end - start);
		}

		/// <summary>The bytes of <paramref name="text"/> in <paramref name="charset"/>.</summary>
		public static byte[] I(string text, string charset) {
			return Encoding.GetEncoding(charset).GetBytes(text ?? "");
		}

		/// <summary>A folder path as given, empty for null.</summary>
		public static string k(string path) {
			return path ?? "";
		}

		/// <summary>The text from <paramref name="start"/> on.</summary>
		public static string m(string text, int start) {
			return start >= text.Length ? "" : text.Substring(Math.Max(start, 0));
		}

		/// <summary>Whether the two texts are equal, ignoring case.</summary>
		public static bool E(string first, string second) {
			return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>The upper-case hex digits of <paramref name="value"/>.</summary>
		public static string kj(int value) {
			return value.ToString("X");
		}

		/// <summary>The four bytes of <paramref name="value"/>, most significant first.</summary>
		public static byte[] kx(int value) {
			return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
		}

		/// <summary>Encodes <paramref name="data"/> with <paramref name="scheme"/>.</summary>
		public static byte[] P(int scheme, byte[] data) {
			switch (scheme) {
				case 1: {
					StringBuilder hex = new StringBuilder(data.Length * 2);
					foreach (byte b in data) hex.Append(b.ToString("X2"));
					return kt(hex.ToString());
				}
				case 8:
					return kt(Convert.ToBase64String(data));
			}
			throw new EngineException(-1, "Unknown encoding " + scheme + ".");
		}

		/// <summary>Decodes <paramref name="data"/> encoded with <paramref name="scheme"/>; undecodable data is an error.</summary>
		public static byte[] O(int scheme, byte[] data) {
			string text = kH(data).Trim();
			try {
				switch (scheme) {
					case 1: {
						if (text.Length % 2 != 0) throw new FormatException();
						byte[] result = new byte[text.Length / 2];
						for (int i = 0; i < result.Length; i++) result[i] = Convert.ToByte(text.Substring(i * 2, 2), 16);
						return result;
					}
					case 8:
						return Convert.FromBase64String(text);
				}
			}
			catch (FormatException) {
				throw new EngineException(-1, "Invalid encoded data.");
			}
			throw new EngineException(-1, "Unknown encoding " + scheme + ".");
		}
	}
}

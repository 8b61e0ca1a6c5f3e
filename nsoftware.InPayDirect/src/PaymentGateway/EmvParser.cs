using System;
using System.Collections.Generic;
using System.Text;

namespace PaymentGateway {
	/// <summary>
	/// Reads EMV data: BER-TLV items given as hex text (tag, length, value). The items inside a
	/// constructed template (such as 70 or 77) are read as well.
	/// </summary>
	internal sealed class EmvParser {
		private List<string[]> items = new List<string[]>();

		public EmvParser() {
		}

		/// <summary>
		/// Reads the hex text <paramref name="data"/>; what was read before is dropped. Data that
		/// is not valid TLV hex is error 508.
		/// </summary>
		public int a(string data) {
			items.Clear();
			string hex = (data ?? "").Replace(" ", "").ToUpperInvariant();
			if (hex.Length % 2 != 0) {
				throw new EngineException(508, "Invalid EMV data: odd number of hex digits.");
			}
			byte[] bytes = new byte[hex.Length / 2];
			for (int i = 0; i < bytes.Length; i++) {
				try {
					bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
				} catch (FormatException) {
					throw new EngineException(508, "Invalid EMV data: not hex.");
				}
			}
			Read(bytes, 0, bytes.Length, 0);
			return 0;
		}

		private void Read(byte[] data, int start, int end, int depth) {
			int pos = start;
			while (pos < end) {
				// 00 and FF are padding between items.
				if (data[pos] == 0x00 || data[pos] == 0xFF) {
					pos++;
					continue;
				}
				int tagStart = pos;
				bool constructed = (data[pos] & 0x20) != 0;
				if ((data[pos++] & 0x1F) == 0x1F) {
					while (pos < end && (data[pos] & 0x80) != 0) pos++;
					pos++;
				}
				if (pos >= end) throw new EngineException(508, "Invalid EMV data: truncated tag.");
				string tag = Hex(data, tagStart, pos);
				int length = data[pos++];
				if (length > 0x80) {
					int count = length & 0x7F;
					length = 0;
					for (int i = 0; i < count; i++) {
						if (pos >= end) throw new EngineException(508, "Invalid EMV data: truncated length.");
						length = (length << 8) | data[pos++];
					}
				}
				if (pos + length > end) throw new EngineException(508, "Invalid EMV data: the value of tag " + tag + " is truncated.");
				items.Add(new string[] { tag, Hex(data, pos, pos + length), Hex(data, tagStart, pos + length), depth.ToString() });
				if (constructed) {
					Read(data, pos, pos + length, depth + 1);
				}
				pos += length;
			}
		}

		private static string Hex(byte[] data, int start, int end) {
			StringBuilder text = new StringBuilder((end - start) * 2);
			for (int i = start; i < end; i++) text.Append(data[i].ToString("X2"));
			return text.ToString();
		}

		/// <summary>The value (hex) of <paramref name="tag"/>, or "" when the data holds no such item.</summary>
		public string u(string tag) {
			foreach (string[] item in items) {
				if (string.Equals(item[0], tag, StringComparison.OrdinalIgnoreCase)) return item[1];
			}
			return "";
		}

		/// <summary>
		/// The items whose tags <paramref name="tags"/> lists, as TLV hex: in the order of the list
		/// when <paramref name="listOrder"/> is set, else in the order of the data.
		/// </summary>
		public string t(FieldList tags, bool listOrder) {
			StringBuilder result = new StringBuilder();
			if (listOrder) {
				for (int i = 0; i < tags.r(); i++) {
					foreach (string[] item in items) {
						if (string.Equals(item[0], tags.k(i), StringComparison.OrdinalIgnoreCase)) {
							result.Append(item[2]);
							break;
						}
					}
				}
			} else {
				foreach (string[] item in items) {
					for (int i = 0; i < tags.r(); i++) {
						if (string.Equals(item[0], tags.k(i), StringComparison.OrdinalIgnoreCase)) {
							result.Append(item[2]);
							break;
						}
					}
				}
			}
			return result.ToString();
		}

		/// <summary>The data (TLV hex) without the top-level items whose tags <paramref name="tags"/> lists.</summary>
		public string O(FieldList tags) {
			StringBuilder result = new StringBuilder();
			foreach (string[] item in items) {
				if (item[3] != "0") continue;
				bool removed = false;
				for (int i = 0; i < tags.r(); i++) {
					if (string.Equals(item[0], tags.k(i), StringComparison.OrdinalIgnoreCase)) removed = true;
				}
				if (!removed) result.Append(item[2]);
			}
			return result.ToString();
		}
	}
}

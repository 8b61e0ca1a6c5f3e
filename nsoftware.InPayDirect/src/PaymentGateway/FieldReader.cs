using System;

namespace PaymentGateway {
	/// <summary>
	/// One Config string taken apart: "Name" reads a setting, "Name=Value" writes it, and
	/// "Name[i]" addresses item i of a list setting.
	/// </summary>
	internal sealed class FieldReader {
		private string name;
		private string value;
		private int index = -1;

		public FieldReader(string configurationString) {
			string text = configurationString ?? "";
			int equals = text.IndexOf('=');
			if (equals >= 0) {
				name = text.Substring(0, equals).Trim();
				value = text.Substring(equals + 1);
			}
			else {
				name = text.Trim();
			}
			int open = name.IndexOf('[');
			if (open > 0 && name.EndsWith("]")) {
				int.TryParse(name.Substring(open + 1, name.Length - open - 2), out index);
				name = name.Substring(0, open);
			}
		}

		public string GetName() {
			return name;
		}

		/// <summary>Whether the setting is <paramref name="settingName"/>, ignoring case.</summary>
		public bool c(string settingName) {
			return string.Equals(name, settingName, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>Whether the setting is read rather than written.</summary>
		public bool y() {
			return value == null;
		}

		/// <summary>The value written.</summary>
		public string c() {
			return value ?? "";
		}

		/// <summary>The value written, as a flag: "true" (any case) or a non-zero number.</summary>
		public bool I() {
			string v = c().Trim();
			int number;
			return string.Equals(v, "true", StringComparison.OrdinalIgnoreCase) || (int.TryParse(v, out number) && number != 0);
		}

		/// <summary>The value written, as a whole number.</summary>
		public int Q() {
			int number;
			if (!int.TryParse(c().Trim(), out number)) {
				throw new EngineException(-1, "Invalid value for " + name + ": " + c());
			}
			return number;
		}

		/// <summary>The index given in brackets after the name; -1 without one.</summary>
		public int k() {
			return index;
		}
	}
}

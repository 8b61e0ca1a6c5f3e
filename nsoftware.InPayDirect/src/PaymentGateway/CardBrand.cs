using System;
using System.Text;

namespace PaymentGateway {
	/// <summary>
	/// One payment card, keyed or swiped: takes the number, expiry and magnetic-stripe track
	/// apart and checks them offline (card type from the number's prefix, Luhn check digit,
	/// expiry date). Type codes: 1 Visa, 2 MasterCard, 3 American Express, 4 Discover,
	/// 5 Diners Club, 6 JCB, 11 Maestro, 12 China UnionPay, 0 unknown.
	/// </summary>
	internal sealed class CardBrand {
		private string number = "";
		private int expMonth;
		private int expYear;
		private string track = "";
		private string name = "";
		private int dataFormat;
		private int typeCode;

		public CardBrand() {
		}

		/// <summary>Clears everything.</summary>
		public int nO() {
			number = "";
			expMonth = 0;
			expYear = 0;
			track = "";
			name = "";
			dataFormat = 0;
			typeCode = 0;
			return 0;
		}

		public int S(string value) {
			number = value ?? "";
			return 0;
		}

		public string O() {
			return number;
		}

		public int v(int month) {
			expMonth = month;
			return 0;
		}

		public int J() {
			return expMonth;
		}

		public int E(int year) {
			expYear = year;
			return 0;
		}

		public int u() {
			return expYear;
		}

		/// <summary>Sets the magnetic-stripe track data.</summary>
		public int W(string value) {
			track = value ?? "";
			return 0;
		}

		public string X() {
			return track;
		}

		/// <summary>The cardholder name from track 1.</summary>
		public string nD() {
			return name;
		}

		/// <summary>The track the data came from: 1, 2, or 0 when no track was parsed.</summary>
		public int nn() {
			return dataFormat;
		}

		/// <summary>Drops everything but the digits from the card number.</summary>
		public int D() {
			StringBuilder digits = new StringBuilder();
			foreach (char c in number) if (c >= '0' && c <= '9') digits.Append(c);
			number = digits.ToString();
			return 0;
		}

		public int ParseTrack(string value) {
			W(value);
			return nF();
		}

		/// <summary>
		/// Takes number, expiry and name out of the track data. Track 1 is "%B number ^ name ^ YYMM ...?",
		/// track 2 is ";number = YYMM ...?"; start and end sentinels are optional.
		/// </summary>
		public int nF() {
			string data = track.Trim();
			if (data.StartsWith("%") || data.StartsWith(";")) data = data.Substring(1);
			int end = data.IndexOf('?');
			if (end >= 0) data = data.Substring(0, end);
			string rest;
			if (data.Length > 0 && (data[0] == 'B' || data[0] == 'b') && data.IndexOf('^') > 0) {
				string[] parts = data.Substring(1).Split('^');
				if (parts.Length < 3) throw new EngineException(505, "Invalid track 1 data.");
				number = parts[0].Trim();
				name = parts[1].Trim();
				rest = parts[2];
				dataFormat = 1;
			}
			else if (data.IndexOf('=') > 0) {
				int separator = data.IndexOf('=');
				number = data.Substring(0, separator);
				rest = data.Substring(separator + 1);
				dataFormat = 2;
			}
			else {
				throw new EngineException(505, "Invalid track data.");
			}
			if (rest.Length < 4) throw new EngineException(505, "Invalid expiration date in track data.");
			int year, month;
			if (!int.TryParse(rest.Substring(0, 2), out year) || !int.TryParse(rest.Substring(2, 2), out month)) {
				throw new EngineException(505, "Invalid expiration date in track data.");
			}
			expYear = year;
			expMonth = month;
			return 0;
		}

		/// <summary>
		/// The offline checks: parses the track when there is one, then sets the card type.
		/// </summary>
		public int nL() {
			if (track.Length > 0) nF();
			D();
			typeCode = O(number);
			return 0;
		}

		/// <summary>The card type code found by the last check.</summary>
		public int c() {
			return typeCode;
		}

		/// <summary>The name of the card type found by the last check.</summary>
		public string g() {
			switch (typeCode) {
				case 1: return "Visa";
				case 2: return "MasterCard";
				case 3: return "American Express";
				case 4: return "Discover";
				case 5: return "Diners Club";
				case 6: return "JCB";
				case 11: return "Maestro";
				case 12: return "China UnionPay";
			}
			return "Unknown";
		}

		/// <summary>Whether the number passes the Luhn (mod 10) check.</summary>
		public bool Z() {
			if (number.Length < 12) return false;
			int sum = 0;
			bool twice = false;
			for (int i = number.Length - 1; i >= 0; i--) {
				char c = number[i];
				if (c < '0' || c > '9') return false;
				int digit = c - '0';
				if (twice) {
					digit *= 2;
					if (digit > 9) digit -= 9;
				}
				sum += digit;
				twice = !twice;
			}
			return sum % 10 == 0;
		}

		/// <summary>Whether the expiry month is 1 to 12 and the card has not expired (it is good through its month).</summary>
		public bool nb() {
			if (expMonth < 1 || expMonth > 12) return false;
			int year = expYear < 100 ? 2000 + expYear : expYear;
			DateTime now = DateTime.Now;
			return year > now.Year || (year == now.Year && expMonth >= now.Month);
		}

		private static bool Between(string number, int digits, int low, int high) {
			if (number.Length < digits) return false;
			int prefix = int.Parse(number.Substring(0, digits));
			return prefix >= low && prefix <= high;
		}

		/// <summary>The card type code of <paramref name="cardNumber"/>, from its leading digits.</summary>
		public static int O(string cardNumber) {
			string n = cardNumber == null ? "" : cardNumber.Trim();
			foreach (char c in n) if (c < '0' || c > '9') return 0;
			if (n.Length < 2) return 0;
			if (Between(n, 2, 34, 34) || Between(n, 2, 37, 37)) return 3;
			if (Between(n, 3, 300, 305) || Between(n, 2, 36, 36) || Between(n, 2, 38, 39)) return 5;
			if (Between(n, 4, 3528, 3589)) return 6;
			if (Between(n, 2, 51, 55) || Between(n, 4, 2221, 2720)) return 2;
			if (Between(n, 4, 6011, 6011) || Between(n, 3, 644, 649) || Between(n, 2, 65, 65) || Between(n, 6, 622126, 622925)) return 4;
			if (Between(n, 2, 62, 62)) return 12;
			if (Between(n, 4, 5018, 5018) || Between(n, 4, 5020, 5020) || Between(n, 4, 5038, 5038) || Between(n, 4, 6304, 6304) || Between(n, 4, 6759, 6759) || Between(n, 4, 6761, 6763)) return 11;
			if (n[0] == '4') return 1;
			return 0;
		}

		/// <summary>
		/// The card type code of the number in <paramref name="trackData"/>; data that is not a
		/// track is taken as the card number itself (empty gives 0).
		/// </summary>
		public static int FromTrack(string trackData) {
			CardBrand card = new CardBrand();
			card.W(trackData);
			try {
				card.nF();
			}
			catch (EngineException) {
				return O(trackData);
			}
			return O(card.O());
		}
	}
}

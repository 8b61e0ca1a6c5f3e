using System;

namespace PaymentGateway {
	/// <summary>
	/// One reading of the clock, split into the parts the request writers put into date, time
	/// and reference fields.
	/// </summary>
	internal sealed class ValueGenerator {
		private DateTime now;

		public ValueGenerator() {
			now = DateTime.Now;
		}

		/// <summary>A reading of the local time now.</summary>
		public static ValueGenerator B() {
			return new ValueGenerator();
		}

		/// <summary>The year, four digits.</summary>
		public int J() {
			return now.Year;
		}

		/// <summary>The month, 1 to 12.</summary>
		public int c() {
			return now.Month;
		}

		/// <summary>The day of the month.</summary>
		public int g() {
			return now.Day;
		}

		/// <summary>The day of the year, 1 to 366.</summary>
		public int E() {
			return now.DayOfYear;
		}

		/// <summary>The hour, 0 to 23.</summary>
		public int a() {
			return now.Hour;
		}

		/// <summary>The minute.</summary>
		public int W() {
			return now.Minute;
		}

		/// <summary>The second.</summary>
		public int D() {
			return now.Second;
		}

		/// <summary>The local time in <paramref name="format"/>; empty means yyyyMMddHHmmss.</summary>
		public string a(string format) {
			return now.ToString(string.IsNullOrEmpty(format) ? "yyyyMMddHHmmss" : format);
		}

		/// <summary>The UTC time in <paramref name="format"/>; empty means yyyyMMddHHmmss.</summary>
		public string h(string format) {
			return now.ToUniversalTime().ToString(string.IsNullOrEmpty(format) ? "yyyyMMddHHmmss" : format);
		}
	}

	internal static class TimeConverter {
		/// <summary>The milliseconds since 1 January 1970 of a tick count.</summary>
		public static long a(long ticks) {
			return (ticks - new DateTime(1970, 1, 1).Ticks) / TimeSpan.TicksPerMillisecond;
		}
	}
}

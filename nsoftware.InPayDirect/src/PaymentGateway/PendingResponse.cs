/*
 * Holds a transaction number, a long deadline and a text buffer for one pending response, reached
 * through get and set methods; the constructor calls Reset, so every new instance starts with both
 * numbers at zero.
 */
using System;

namespace PaymentGateway
{
	internal sealed class PendingResponse : ICloneable
	{
		internal int TransactionNumber;

		internal long Deadline;

		public TextBuffer Aggregate = new TextBuffer();

		internal PendingResponse()
		{
			Reset();
		}

		/// <summary>
		/// Always returns 0.
		/// </summary>
		internal int Reset()
		{
			TransactionNumber = 0;
			Deadline = 0L;
			Aggregate.q();
			return 0;
		}

		public string GetAggregate()
		{
			return Aggregate.S();
		}

		public int FindIndex(string name)
		{
			return Aggregate.b(name);
		}

		public int GetTransactionNumber()
		{
			return TransactionNumber;
		}

		/// <summary>
		/// Stores count with no range check, accepting zero and negative values as given, and
		/// always returns 0, like SetDeadline.
		/// </summary>
		public int SetTransactionNumber(int count)
		{
			int result = 0;
			TransactionNumber = count;
			return result;
		}

		public long GetDeadline()
		{
			return Deadline;
		}

		public int SetDeadline(long total)
		{
			int result = 0;
			Deadline = total;
			return result;
		}

		public int SetAggregate(string value)
		{
			return Aggregate.g(value);
		}

		public object Clone()
		{
			// A shallow copy, so the clone shares this Aggregate with the original; clearing either
			// one clears both.
			return MemberwiseClone();
		}
	}
}

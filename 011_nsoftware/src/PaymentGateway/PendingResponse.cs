using System;

namespace PaymentGateway
{
	internal sealed class PendingResponse : ICloneable
	{
		internal int Count;

		internal long Total;

		public TextBuffer Store = new TextBuffer();

		internal PendingResponse()
		{
			Reset();
		}

		/// <summary>
		/// Always returns 0.
		/// </summary>
		internal int Reset()
		{
			Count = 0;
			Total = 0L;
			Store.q();
			return 0;
		}

		public string ReadText()
		{
			return Store.S();
		}

		public int FindIndex(string name)
		{
			return Store.b(name);
		}

		public int GetCount()
		{
			return Count;
		}

		public int SetCount(int count)
		{
			int result = 0;
			Count = count;
			return result;
		}

		public long GetTotal()
		{
			return Total;
		}

		public int SetTotal(long total)
		{
			int result = 0;
			Total = total;
			return result;
		}

		public object Clone()
		{
			// A shallow copy, so the clone shares this Store with the original; clearing either
			// one clears both.
			return MemberwiseClone();
		}
	}
}

/*
 * Holds the fields of one payment gateway reply (ResponseData) and of one batch detail entry
 * (BatchDetailResultCore), with text values kept in TextBuffer objects and numbers in plain ints.
 * Each class calls Reset from its constructor to put every field in its starting state, and Reset
 * can be called again to reuse the object. Text setters pass the value to that field's buffer,
 * while int setters store the value and return 0. Clone produces a snapshot, and the two classes
 * differ in whether the copy owns its buffers.
 */
using System;

namespace PaymentGateway
{
	/// <summary>
	/// Implements ICloneable so callers can take an independent copy of a reply through Clone,
	/// which is virtual and can be overridden by a subclass.
	/// </summary>
	internal class ResponseData : ICloneable
	{
		/// <summary>
		/// MemberwiseClone copies the int fields; each TextBuffer is then copied into a new one, so
		/// the clone keeps its text when the original is reset by the next transaction.
		/// </summary>
		public virtual object Clone()
		{
			ResponseData copy = (ResponseData)this.MemberwiseClone();
			copy.authorizedAmount = TextBuffer.Copy(authorizedAmount);
			copy.cardType = TextBuffer.Copy(cardType);
			copy.code = TextBuffer.Copy(code);
			copy.approvalCode = TextBuffer.Copy(approvalCode);
			copy.avsResult = TextBuffer.Copy(avsResult);
			copy.cvvResult = TextBuffer.Copy(cvvResult);
			copy.retrievalNumber = TextBuffer.Copy(retrievalNumber);
			copy.returnedAci = TextBuffer.Copy(returnedAci);
			copy.text = TextBuffer.Copy(text);
			copy.transactionDate = TextBuffer.Copy(transactionDate);
			copy.transactionTime = TextBuffer.Copy(transactionTime);
			copy.transactionNumber = TextBuffer.Copy(transactionNumber);
			copy.validationCode = TextBuffer.Copy(validationCode);
			copy.transactionId = TextBuffer.Copy(transactionId);
			return copy;
		}
		private TextBuffer authorizedAmount = new TextBuffer();
		private int batchNumber;
		/// <summary>
		/// Field initializers run before this constructor body, so every TextBuffer already exists
		/// when Reset calls into it.
		/// </summary>
		public ResponseData()
		{
			this.Reset();
		}
		public string GetAuthorizedAmount() { return authorizedAmount.S(); }
		public int GetBatchNumber() { return this.batchNumber; }
		private TextBuffer cardType = new TextBuffer();
		public string GetCardType() { return cardType.S(); }
		private TextBuffer code = new TextBuffer();
		public string GetCode() { return code.S(); }
		private TextBuffer approvalCode = new TextBuffer();
		public string GetApprovalCode() { return approvalCode.S(); }
		private TextBuffer avsResult = new TextBuffer();
		public string GetAvsResult() { return avsResult.S(); }
		private TextBuffer cvvResult = new TextBuffer();
		public string GetCvvResult() { return cvvResult.S(); }
		private TextBuffer retrievalNumber = new TextBuffer();
		public string GetRetrievalNumber() { return retrievalNumber.S(); }
		private TextBuffer returnedAci = new TextBuffer();
		public string GetReturnedAci() { return returnedAci.S(); }
		private TextBuffer text = new TextBuffer();
		public string GetText() { return text.S(); }
		private TextBuffer transactionDate = new TextBuffer();
		public string GetTransactionDate() { return transactionDate.S(); }
		private TextBuffer transactionTime = new TextBuffer();
		public string GetTransactionTime() { return transactionTime.S(); }
		private int commercialCardType;
		public int GetCommercialCardType() { return commercialCardType; }
		private int installmentAdvice;
		public int GetInstallmentAdvice() { return installmentAdvice; }
		private TextBuffer transactionNumber = new TextBuffer();
		public string GetTransactionNumber() { return transactionNumber.S(); }
		private TextBuffer validationCode = new TextBuffer();
		public string GetValidationCode() { return validationCode.S(); }
		private TextBuffer transactionId = new TextBuffer();
		public string GetTransactionId() { return transactionId.S(); }
		/// <summary>
		/// Each text setter returns the int from its buffer call unchanged, so the caller gets that
		/// result directly.
		/// </summary>
		public int SetAuthorizedAmount(string b) { return authorizedAmount.g(b); }
		/// <summary>
		/// Int fields are stored as given with no range check, and these setters return 0.
		/// </summary>
		public int SetBatchNumber(int b) { this.batchNumber = b; return 0; }
		public int SetCardType(string b) { return cardType.g(b); }
		public int SetCode(string b) { return code.g(b); }
		public int SetApprovalCode(string b) { return approvalCode.g(b); }
		public int SetAvsResult(string b) { return avsResult.g(b); }
		public int SetCvvResult(string b) { return cvvResult.g(b); }
		public int SetRetrievalNumber(string b) { return retrievalNumber.g(b); }
		public int SetReturnedAci(string b) { return returnedAci.g(b); }
		public int SetText(string b) { return text.g(b); }
		public int SetTransactionDate(string b) { return transactionDate.g(b); }
		public int SetTransactionTime(string b) { return transactionTime.g(b); }
		public int SetCommercialCardType(int b) { commercialCardType = b; return 0; }
		/// <summary>
		/// Only the value 21 is remapped. SetInstallmentAdvice(21) stores 4, while any other value,
		/// such as 3 or 0, is stored as given.
		/// </summary>
		public int SetInstallmentAdvice(int b) { if(b == 21) installmentAdvice = 4; else installmentAdvice = b; return 0; }
		public int SetTransactionNumber(string b) { return transactionNumber.g(b); }
		/// <summary>
		/// Unlike the other setters, this one is protected internal, so it can be called only from
		/// this assembly or from a subclass.
		/// </summary>
		protected internal int SetValidationCode(string b) { return validationCode.g(b); }
		public int SetTransactionId(string b) { return transactionId.g(b); }
		/// <summary>
		/// Sets all three int fields to 0 and calls q on each of the fourteen buffers, so a reused
		/// object keeps no value from the previous reply. A new field has to be added here and in
		/// Clone to keep both in step. Returns 0.
		/// </summary>
		public int Reset()
		{
			authorizedAmount.q();
			batchNumber = 0;
			cardType.q();
			code.q();
			approvalCode.q();
			avsResult.q();
			cvvResult.q();
			retrievalNumber.q();
			returnedAci.q();
			text.q();
			transactionDate.q();
			transactionTime.q();
			commercialCardType = 0;
			installmentAdvice = 0;
			transactionNumber.q();
			validationCode.q();
			transactionId.q();
			return 0;
		}
	}
	/// <summary>
	/// Holds one entry of a batch detail listing: five text fields and two ints, with the same
	/// getter and setter pattern as ResponseData.
	/// </summary>
	internal class BatchDetailResultCore : ICloneable
	{
		/// <summary>
		/// Unlike ResponseData, the clone shares its TextBuffer objects with the original.
		/// </summary>
		public object Clone()
		{
			// The ints are value types, so a later SetTransactionType or SetTransactionNumber on
			// the clone leaves the original's numbers unchanged; only the buffer objects are
			// shared.
			return this.MemberwiseClone();
		}
		private TextBuffer cardLast4 = new TextBuffer();
		public string GetCardLast4() { return cardLast4.S(); }
		private TextBuffer cardType = new TextBuffer();
		public string GetCardType() { return cardType.S(); }
		private TextBuffer retrievalNumber = new TextBuffer();
		public string GetRetrievalNumber() { return retrievalNumber.S(); }
		private TextBuffer settlementAmount = new TextBuffer();
		public string GetSettlementAmount() { return settlementAmount.S(); }
		private TextBuffer transactionAmount = new TextBuffer();
		public string GetTransactionAmount() { return transactionAmount.S(); }
		private int transactionType;
		public int GetTransactionType() { return transactionType; }
		private int transactionNumber;
		public int GetTransactionNumber() { return transactionNumber; }
		/// <summary>
		/// As in ResponseData, the field initializers create the buffers before Reset runs here.
		/// </summary>
		public BatchDetailResultCore()
		{
			this.Reset();
		}
		public int SetCardLast4(string d) { return cardLast4.g(d); }
		public int SetCardType(string d) { return cardType.g(d); }
		public int SetRetrievalNumber(string d) { return retrievalNumber.g(d); }
		public int SetSettlementAmount(string d) { return settlementAmount.g(d); }
		public int SetTransactionAmount(string d) { return transactionAmount.g(d); }
		public int SetTransactionType(int d) { transactionType = d; return 0; }
		public int SetTransactionNumber(int d) { transactionNumber = d; return 0; }
		/// <summary>
		/// Calls q on each of the five buffers and zeroes both ints. The order differs from the
		/// field order, but each field is covered once. Returns 0.
		/// </summary>
		public int Reset()
		{
			cardLast4.q();
			retrievalNumber.q();
			settlementAmount.q();
			transactionAmount.q();
			cardType.q();
			transactionNumber = 0;
			transactionType = 0;
			return 0;
		}
	}
}

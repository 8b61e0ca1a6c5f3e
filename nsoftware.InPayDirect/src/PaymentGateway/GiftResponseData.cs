/*
 * Stores the text fields of one gift card reply in fourteen TextBuffer fields. Setters pass each
 * string to the buffer's g method and return its result, getters read the text back through S, and
 * ResetAll clears every buffer through q. The constructor runs ResetAll, so a new object starts
 * with all buffers cleared. Clone gives the caller a copy whose text stays the same when setter
 * calls or resets are made on this object.
 */
namespace PaymentGateway{
	using System;
	
	
	internal class GiftResponseData: ICloneable{
		/// <summary>
		/// Each field is copied as it stands, and neither the constructor nor ResetAll runs for the
		/// copy; each text buffer is copied into a new one, so the copy keeps its text when the
		/// original is reset by the next transaction.
		/// </summary>
		public object Clone() {
			// MemberwiseClone leaves the copy pointing at the same fourteen buffers, and each line
			// below swaps one of them for its own copy. A buffer field added later without a
			// matching line here would stay shared between the two objects.
			GiftResponseData copy = (GiftResponseData)MemberwiseClone();
			copy.approvalCode = TextBuffer.Copy(approvalCode);
			copy.cardClass = TextBuffer.Copy(cardClass);
			copy.cardExpDate = TextBuffer.Copy(cardExpDate);
			copy.cashBack = TextBuffer.Copy(cashBack);
			copy.code = TextBuffer.Copy(code);
			copy.datawireReturnCode = TextBuffer.Copy(datawireReturnCode);
			copy.hostData = TextBuffer.Copy(hostData);
			copy.datawireStatus = TextBuffer.Copy(datawireStatus);
			copy.lockAmount = TextBuffer.Copy(lockAmount);
			copy.newBalance = TextBuffer.Copy(newBalance);
			copy.previousBalance = TextBuffer.Copy(previousBalance);
			copy.referenceNumber = TextBuffer.Copy(referenceNumber);
			copy.systemTrace = TextBuffer.Copy(systemTrace);
			copy.text = TextBuffer.Copy(text);
			return copy;
		}
		
		// Constructor
		public GiftResponseData() { ResetAll(); }
		
		/// <summary>
		/// Every buffer is created here at declaration, so ResetAll in the constructor and every
		/// getter or setter can call it without a null check.
		/// </summary>
		private TextBuffer approvalCode = new TextBuffer();
		private TextBuffer cardClass = new TextBuffer();
		private TextBuffer cardExpDate = new TextBuffer();
		private TextBuffer cashBack = new TextBuffer();
		private TextBuffer code = new TextBuffer();
		private TextBuffer datawireReturnCode = new TextBuffer();
		/// <summary>
		/// hostData is set, cleared and copied like the other buffers, but no method of this class
		/// reads it.
		/// </summary>
		private TextBuffer hostData = new TextBuffer();
		private TextBuffer datawireStatus = new TextBuffer();
		private TextBuffer lockAmount = new TextBuffer();
		private TextBuffer newBalance = new TextBuffer();
		private TextBuffer previousBalance = new TextBuffer();
		private TextBuffer referenceNumber = new TextBuffer();
		private TextBuffer systemTrace = new TextBuffer();
		private TextBuffer text = new TextBuffer();
		
		public string GetApprovalCode() { return approvalCode.S(); }
		
		public string GetCardClass() { return cardClass.S(); }
		
		public string GetCardExpDate() { return cardExpDate.S(); }
		
		public string GetCashBack() { return cashBack.S(); }
		
		public string GetCode() { return code.S(); }
		
		public string GetDatawireReturnCode() { return datawireReturnCode.S(); }
		
		public string GetDatawireStatus() { return this.datawireStatus.S(); }
		
		public string GetLockAmount() { return lockAmount.S(); }
		
		public string GetNewBalance() { return newBalance.S(); }
		
		public string GetPreviousBalance() { return previousBalance.S(); }
		
		public string GetReferenceNumber() { return referenceNumber.S(); }
		
		public string GetSystemTrace() { return systemTrace.S(); }
		
		public string GetText() { return this.text.S(); }
		
		/// <summary>
		/// Each setter returns the buffer's g result unchanged, and none of them checks or trims
		/// the incoming string.
		/// </summary>
		public int SetCode(string d) { return code.g(d); }
		
		public int SetDatawireReturnCode(string d) { return datawireReturnCode.g(d); }
		
		public int SetApprovalCode(string d) { return approvalCode.g(d); }
		
		public int SetCardClass(string d) { return cardClass.g(d); }
		
		public int SetCardExpDate(string d) { return cardExpDate.g(d); }
		
		public int SetCashBack(string d) { return cashBack.g(d); }
		
		public int SetHostData(string d) { return this.hostData.g(d); }
		
		public int SetDatawireStatus(string d) { return this.datawireStatus.g(d); }
		
		public int SetLockAmount(string d) { return lockAmount.g(d); }
		
		public int SetNewBalance(string d) { return newBalance.g(d); }
		
		public int SetPreviousBalance(string d) { return previousBalance.g(d); }
		
		public int SetReferenceNumber(string d) { return referenceNumber.g(d); }
		
		public int SetSystemTrace(string d) { return systemTrace.g(d); }
		
		public int SetText(string d) { return this.text.g(d); }
		
		/// <summary>
		/// Clears all fourteen buffers, including hostData (the B0 field of the reply), which has no getter of its own. Always
		/// returns 0.
		/// </summary>
		public int ResetAll() {
			// The clear order does not matter, since no buffer depends on another. A new buffer
			// field needs its own line here, or it keeps its text across a reset.
			approvalCode.q();
			cardClass.q();
			cardExpDate.q();
			cashBack.q();
			code.q();
			datawireReturnCode.q();
			this.hostData.q();
			this.datawireStatus.q();
			lockAmount.q();
			newBalance.q();
			previousBalance.q();
			referenceNumber.q();
			systemTrace.q();
			this.text.q();
			return 0;
		}
		
		
	} //class GiftResponseData
	
} //namespace PaymentGateway

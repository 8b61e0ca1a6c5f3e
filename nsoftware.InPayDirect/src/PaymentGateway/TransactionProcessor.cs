/*
 * Wraps a shared Transaction object in several processor classes that check a requested operation,
 * set the entry mode and card type codes it needs, and then either build an aggregate XML string
 * or transmit a message. Each processor keeps the constructor's callback object only when it is of
 * the matching events type, passes its error callback on to it (and, for the sending classes,
 * data, status and connection callbacks), and runs ResetState while dropping any EngineException.
 * TransactionProcessor checks a Capture, Refund, Void or Revise against the revision count read
 * from the stored detail XML, and Process returns the result as XML. SecureCodeProcessor,
 * DebitTransaction2 and EbtTransaction3 pick an entry mode for each operation and send through a
 * private SendTransaction that refuses reentry through the Interrupted flag, sets the industry and
 * card type, writes a message and transmits it. TransactionData2 is a holder of text buffers and
 * numbers with setters, getters, Reset and a deep Copy.
 */
using System;
using PaymentGateway;

namespace PaymentGateway
{

    #region INTERNAL Classes

    /// <summary>
    /// Builds XML and does not transmit. The operation it checks comes from its own transactionType
    /// field, read through FinishReceive, and both switches in GetDebitPin branch on that field.
    /// </summary>
    internal sealed class TransactionProcessor : EbtTransaction4
    {
        #region Property Variables
        /// <summary>
        /// Operation selector. Going by the case comments in GetDebitPin, 0 is Capture, 1 Refund, 2
        /// Revise and 3 Void. SetTransactionType accepts only 0 through 3, and the field starts at
        /// 0.
        /// </summary>
        private	int transactionType = 0;
        #endregion

        #region Public Events
        /// <summary>
        /// Set only when the constructor's callback is an AuthEvents. Otherwise it stays null and
        /// OnError does nothing.
        /// </summary>
        private AuthEvents dbMgr = null;
        public TransactionProcessor (Object cb, Object pd) : base (cb, pd) 
        {
            if (cb is AuthEvents)
                dbMgr = (AuthEvents)cb;

			// An EngineException from ResetState is caught and dropped so that it does not stop
			// construction, but then the entry data source may not be set.
			try	{
				ResetState();
			} catch (EngineException) { }
        }

        public override void OnError(int code, string description) {
            if (dbMgr != null)
                dbMgr.FireError(code, description);
        }

		#endregion

		#region Public Properties

		public string GetTerminalId()
		{
			return Transaction.GetTppId();
		}

		public string GetUserName()
		{
			return Transaction.GetOperatorId();
		}

		public string GetVersion()
		{
			return Transaction.GetVisaIdentifier();
		}

		public int GetMode()
		{
			return Transaction.GetIndustryType();
		}

		public string GetDateCode()
		{
			return Transaction.GetSettlementAmount();
		}

		public string GetFundingSource()
		{
			return Transaction.GetTaxAmount();
		}

		/// <summary>
		/// Returns the local transactionType field, not the Transaction's own transaction type.
		/// GetDebitPin and ApplyRevisionNumber branch on this value.
		/// </summary>
		public int FinishReceive()
		{
			return transactionType;
		}

		public string GetOrderId()
		{
			return Transaction.GetFoodAmount();
		}

		public string GetCustomerCode2()
		{
			return Transaction.GetBeverageAmount();
		}

		public string GetAccountId()
		{
			return Transaction.GetTipAmount();
		}
		
		/// <summary>
		/// Hides the base SendAck. It returns the Transaction's transaction type, which is kept
		/// apart from the value FinishReceive returns.
		/// </summary>
		public new int SendAck()
		{
			return Transaction.GetTransactionType();
		}

		#endregion

		#region Public Methods

		public int SetCardNumber(string value)
		{
			return Transaction.CardData.SetAccountNumber(value);
		}

		public int SetDateCode(string value)
		{
			return Transaction.SetOrderNumber(value);
		}

		public int SetAmount(int value)
		{
			return Transaction.SetIndustryType(value);
		}

		public int SetTrackData2(string value)
		{
			return Transaction.SetTppId(value);
		}

		public int SetCustomerCode2(string value)
		{
			return Transaction.SetCustomerCode(value);
		}

		/// <summary>
		/// Only 0 through 3 pass. For example, 4 or -1 throws code 593 and the field keeps its old
		/// value.
		/// </summary>
		public int SetTransactionType(int value)
		{
			if (!((value >= 0) && (value < 4))) 
			{
				throw new EngineException(593,"Invalid TransactionType specified.");
			}
			this.transactionType = value;
			return 0;
		}

		public int SetMerchantId(string value)
		{
			return Transaction.SetFoodAmount(value);
		}

		public int SetInvoiceNumber(string value)
		{
			return Transaction.SetBeverageAmount(value);
		}
		
		public int SetReference(string value)
		{
			return Transaction.SetTipAmount(value);
		}
		
		/// <summary>
		/// Hides the base SetTimeout and writes the Transaction's transaction type, not the local
		/// transactionType field.
		/// </summary>
		public new int SetTimeout(int value)
		{
			return Transaction.SetTransactionType(value);
		}

		/// <summary>
		/// The entry data source is set after base.ResetState, so the value 4 is what remains once
		/// the reset is done.
		/// </summary>
		public override int ResetState()
		{
			base.ResetState();
			Transaction.CardData.SetEntryDataSource(4);
			return 0;
		}

		/// <summary>
		/// Loads the given string into the Transaction as an aggregate.
		/// </summary>
		public int SetAccountId(string value)
		{
			return Transaction.LoadAggregate(value);
		}

		/// <summary>
		/// The order matters. ApplyRevisionNumber reads the current entry mode before GetDebitPin
		/// overwrites it. For a Void whose entry mode is "4", the card type becomes 0 first, and
		/// only then does the entry mode become "8". If GetDebitPin throws, the card type has
		/// already been changed. The processing code is resolved only when the industry type is 2,
		/// and the XML is written last.
		/// </summary>
		public string Process()
		{
			TextBuffer result = new TextBuffer();
			this.ApplyRevisionNumber();
			this.GetDebitPin();
			if (this.GetMode() == 2) this.ResolveProcessingCode();
			Transaction.WriteAggregateXml(result);
			return result.S();
		}
	
		/// <summary>
		/// Runs two passes. The first throws code 593 when the revision number or current entry
		/// mode does not fit the operation. The second rewrites the entry mode to the code for that
		/// operation. It always returns 0 when nothing throws.
		/// </summary>
		public int GetDebitPin()
		{
			int result = 0;
		
			switch (this.FinishReceive())
			{
				// Refund.
			case 1:

				// A Refund accepts only revision number 0.
				if (this.GetRevisionNumber() > 0)
				{
					throw new EngineException(593,"RevisionNumber must be 0 when performing a Refund transaction.");
				}
			
				break;

				// Capture.
			case 0:
			
				// The check throws when D of the entry mode is above zero and the entry mode is
				// not "4". An entry mode of "4" always passes this part.
				if ((((IEngineAccess)this).D(this.GetEntryMode()) > 0)&&(this.CompareText(this.GetEntryMode(),"4") != 0))
				{
					throw new EngineException(593,"Only AuthOnly transactions can be captured.");
				}
			
				if (this.GetRevisionNumber() > 0)
				{
					throw new EngineException(593,"RevisionNumber must be 0 when performing a Capture transaction.");
				}

				break;

				// Void.
			case 3:

				// A Void branches on the entry mode before it is rewritten. "4" needs no revision
				// and sets the card type to 0. "1", "2" and "3" need the revision check. Any other
				// value throws.
				if (this.CompareText(this.GetEntryMode(),"4") == 0)
				{
					// AuthOnly transaction.  No revision number required.
					this.SetCardType(0);
				}
				else if ((this.CompareText(this.GetEntryMode(),"3") == 0)||(this.CompareText(this.GetEntryMode(),"2") == 0)||(this.CompareText(this.GetEntryMode(),"1") == 0))
				{
					// Sale, Refund, or Capture transaction.  Must have revision number.
					if (this.GetRevisionNumber() == 0)
					{
						throw new EngineException(593,"RevisionNumber must be greater than or equal to 1 when voiding a Sale, Refund, or Capture transaction.");
					}

					// The count comes from the stored detail XML. When that XML's transaction code
					// is "4" and the count is above 0, one is taken off. Example: code "4" with
					// count 2 gives revisionNum 1, so RevisionNumber must be 2.
					Transaction.LoadRevisionCount(Transaction.DetailXml.S());
					int revisionNum = Transaction.GetRevisionCount();
					TextBuffer transactCode = new TextBuffer();
					Transaction.ExtractXmlValue(transactCode,Transaction.DetailXml.S(),"/OmahaDetailAggregate/TransactionCode");

					if ((this.CompareText(transactCode.S(),"4") == 0)&&(revisionNum > 0))
					{
						// AuthOnly was revised.  Need to account for this.
						revisionNum -= 1;
					}

					if (this.GetRevisionNumber() != (revisionNum + 1))
					{
						throw new EngineException(593,"Invalid RevisionNumber.  RevisionNumber must be 1 more than the previously specified RevisionNumber.");
					}
				}
				else
				{
					throw new EngineException(593,"You can only void Sale, Auth Only, Capture, and Refund transactions.");
				}
			
				break;

				// Revise.
			case 2:

				if (this.GetRevisionNumber() == 0)
				{
					throw new EngineException(593,"RevisionNumber must be greater than or equal to 1 when revising a transaction.");
				}
			
				// Only transaction codes "1", "2" and "3" may be revised. Unlike the Void path, no
				// one is taken off, so a count of 2 requires RevisionNumber 3.
				if ((this.CompareText(Transaction.GetTransactionCode(),"1") != 0)&&(this.CompareText(Transaction.GetTransactionCode(),"2") != 0)&&(this.CompareText(Transaction.GetTransactionCode(),"3") != 0))
				{
					throw new EngineException(593,"Only Sale, Refund, and Capture transactions can be revised.");
				}

				Transaction.LoadRevisionCount(Transaction.DetailXml.S());
				if (this.GetRevisionNumber() != (Transaction.GetRevisionCount() + 1))
				{
					throw new EngineException(593,"Invalid RevisionNumber.  RevisionNumber must be 1 more than the previously specified RevisionNumber.");
				}

				break;
			}

			// Maps the operation to its new entry mode. Revise (2) is not listed and keeps its
			// entry mode. Under Void, an entry mode other than "1" through "4" never gets here,
			// because the first switch has already thrown.
			switch (this.FinishReceive())
			{
			case 1:
				this.SetEntryMode("2"); // Refund.
				break;

			case 0:
				this.SetEntryMode("3"); // Capture.
				break;

			case 3:
				if (this.CompareText(this.GetEntryMode(),"1") == 0)
				{
					this.SetEntryMode("5"); // Void Sale.
				}
				else if (this.CompareText(this.GetEntryMode(),"4") == 0)
				{
					this.SetEntryMode("8"); // Void AuthOnly.
				}
				else if (this.CompareText(this.GetEntryMode(),"3") == 0)
				{
					this.SetEntryMode("7"); // Void Capture.
				}
				else if (this.CompareText(this.GetEntryMode(),"2") == 0)
				{
					this.SetEntryMode("6"); // Void Refund.
				}
				break;
			}

			return result;
		}

		#endregion
		
		#region Internal Methods
		/// <summary>
		/// Sets the card type that Process sends. It is 0 for Capture, Refund and a Void of entry
		/// mode "4". It is revisionNum + 1 for any other Void and for Revise. Example: a count of 3
		/// with detail code "1" gives card type 4. With detail code "4", the count drops to 2 and
		/// gives 3.
		/// </summary>
		protected internal int ApplyRevisionNumber()
		{
			int result = 0;
			Transaction.LoadRevisionCount(Transaction.DetailXml.S());
			int revisionNum = Transaction.GetRevisionCount();
			TextBuffer transactCode = new TextBuffer();
			Transaction.ExtractXmlValue(transactCode,Transaction.DetailXml.S(),"/OmahaDetailAggregate/TransactionCode");

			if ((this.CompareText(transactCode.S(),"4") == 0)&&(revisionNum > 0))
			{
				// AuthOnly was revised.  Need to account for this.
				revisionNum -= 1;
			}

			switch (this.FinishReceive())
			{
			case 0: // Capture.
			case 1: // Refund.
				this.SetCardType(0);
				break;
			case 3: // Void.
				if (this.CompareText(this.GetEntryMode(),"4") == 0)
				{
					this.SetCardType(0);
				}
				else
				{
					this.SetCardType(revisionNum + 1);
				}
				break;
			case 2: // Revise.
				this.SetCardType(revisionNum + 1);
				break;
			}
			
			return result;
		}

		#endregion
    }

	#endregion

}

//----------------------------------------------------------------------------
namespace PaymentGateway
{

	#region INTERNAL Classes

    /// <summary>
    /// Stores two settings, under the names CAVV and XID, in PriorApprovalCode and
    /// PriorResponseCode. TerminalId and GetCashierId set the entry modes "4" and "1" and send an
    /// authorization message with industry type 2.
    /// </summary>
    internal sealed class SecureCodeProcessor : PaymentTransaction2
	{
        /// <summary>
        /// Null unless the constructor's callback is a SecureEvents. Every On override checks it
        /// before forwarding.
        /// </summary>
        private SecureEvents dbMgr = null;
        public SecureCodeProcessor (Object cb, Object pd) : base (cb, pd) 
        {
            if (cb is SecureEvents)
                dbMgr = (SecureEvents)cb;

			try	{
				ResetState();
			} catch (EngineException) { }
		}

		public override void OnError(int code, string description)
		{
			if (dbMgr != null)
				dbMgr.FireError(code,description);
		}

		/// <summary>
		/// Outgoing bytes go to FireDataPacketIn, and incoming bytes, in OnReceiveBytes, go to
		/// FireDataPacketOut.
		/// </summary>
		public override void OnSendBytes(byte[] data)
		{
			if (dbMgr != null)
				dbMgr.FireDataPacketIn(data);
		}

		public override void OnReceiveBytes(byte[] data)
		{
			if (dbMgr != null)
				dbMgr.FireDataPacketOut(data);
		}

		public override void OnStatusText(string text)
		{
			if (dbMgr != null)
				dbMgr.FireStatus(text);
		}

		public override void OnConnected(int code, string description)
		{
			if (dbMgr != null)
				dbMgr.FireConnected(code,description);
		}

		public override void OnDisconnected(int code, string description)
		{
			if (dbMgr != null)
				dbMgr.FireDisconnected(code,description);
		}


		#region Public Properties

		/// <summary>
		/// Unlike TransactionProcessor, this reads the Transaction's transaction type directly.
		/// </summary>
		public int FinishReceive()
		{
			return Transaction.GetTransactionType();
		}
		
		public string GetClientInfo()
		{
			return PriorApprovalCode.S();
		}

		public string GetServerInfo()
		{
			return PriorResponseCode.S();
		}

		#endregion

		#region Public Methods

		public new int SetTimeout(int value)
		{
			return Transaction.SetTransactionType(value);
		}

		/// <summary>
		/// Both setters go through WriteField with a fixed third argument, 56 for this one and 40
		/// for SetMerchantId, and return what WriteField returns.
		/// </summary>
		public int SetCavv(string value)
		{
			return WriteField(PriorApprovalCode, value, 56);
		}

		public int SetMerchantId(string value)
		{
			return WriteField(PriorResponseCode, value, 40);
		}

		public override int ResetState()
		{
			base.ResetState();
			return 0;
		}

		#endregion
			
		#region Internal Methods
		/// <summary>
		/// Handles the names CAVV and XID. When reader.y() is true it returns the stored buffer.
		/// Otherwise it stores reader.c() and returns the empty string. Every other name is passed
		/// to base.ReadSetting.
		/// </summary>
		protected internal override string ReadSetting(FieldReader reader)
		{
			if (reader.c("CAVV"))
			{
				if (reader.y())
				{
					return this.GetClientInfo();
				}
				else
				{
					this.SetCavv(reader.c());
				}
			}
			else if (reader.c("XID"))
			{
				if (reader.y())
				{
					return this.GetServerInfo();
				}
				else
				{
					this.SetMerchantId(reader.c());
				}
			}
			else
			{
				return base.ReadSetting(reader);
			}
			return "";
		}


		public int TerminalId()
		{
			int result = 0;
			this.SetEntryMode("4"); // Card_Authorized.
			this.SendTransaction();
			return result;
		}

		public int GetCashierId()
		{
			int result = 0;
			this.SetEntryMode("1"); // Sale.
			this.SendTransaction();
			return result;
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// Interrupted works as a busy flag, so a second call during a send throws code 143. The
		/// finally block clears the flag even when Transmit throws. The industry and card type are
		/// set before the message is written, so the message carries them.
		/// </summary>
		private int SendTransaction()
		{
			int result = 0;

			if (this.Interrupted)
				throw new EngineException(143, "Busy performing current action.");

			this.Interrupted = true;
			
			try 
			{
				Transaction.SetIndustryType(2);
				Transaction.SetCardType(this.GetTransactionTypeCode());

				this.WriteAuthorizationMessage(this.Message);
				this.Transmit(this.Message);
				
			} 
			finally
			{
				this.Interrupted = false;
			}	
			return result;
		}
		#endregion
	}

	#endregion

}

//----------------------------------------------------------------------------
namespace PaymentGateway
{

	#region INTERNAL Protocols

    /// <summary>
    /// Holds fields without validation, except for SetCommercialCardType. Text setters return the
    /// buffer's g result. Numeric and bool setters return 0. The constructor calls Reset, so a new
    /// instance starts from the same state as a reset one.
    /// </summary>
    internal class TransactionData2
	{
		#region Private Variables
		private int revisionNumber = 0;
		private TextBuffer transactionCode = new TextBuffer();
		private TextBuffer accountData = new TextBuffer();
		private TextBuffer terminalData = new TextBuffer();
		private TextBuffer merchantData = new TextBuffer();
		private int commercialCardType = 0;
		private TextBuffer orderData = new TextBuffer();
		private TextBuffer customerData = new TextBuffer();
		private TextBuffer cardData = new TextBuffer();
		private TextBuffer authData = new TextBuffer();
		private TextBuffer billingData = new TextBuffer();
		private TextBuffer shippingData = new TextBuffer();
		private int tipAmount = 0;
		private bool recurring = false;
		private TextBuffer payeeData = new TextBuffer();
		private TextBuffer extraData = new TextBuffer();
		private int sequenceNumber = 0;
		#endregion

		public TransactionData2()
		{
			this.Reset();
		}

		#region Internal Methods
	
		protected internal int SetTransactionCode(string value)
		{
			return this.transactionCode.g(value);
		}

		protected internal int SetAccountData(string value)
		{
            return this.accountData.g(value);
		}

		protected internal int SetTerminalData(string value)
		{
            return this.terminalData.g(value);
		}

		protected internal int SetMerchantData(string value)
		{
            return this.merchantData.g(value);
		}

		protected internal int SetRevisionNumber(int value)
		{
			this.revisionNumber = value;
			return 0;
		}

		/// <summary>
		/// Accepts 0 through 4. Example: 5 throws code 593 and the old value stays.
		/// </summary>
		protected internal int SetCommercialCardType(int value)
		{
			if (!((value >= 0) && (value < 5)))
			{
				throw new EngineException(593, "Invalid CommercialCard value.");
			}
			this.commercialCardType = value;
			return 0;
		}

		protected internal int SetOrderData(string value)
		{
            return this.orderData.g(value);
		}

		protected internal int SetCustomerData(string value)
		{
            return this.customerData.g(value);
		}

		protected internal int SetCardData(string value)
		{
            return this.cardData.g(value);
		}

		protected internal int SetAuthData(string value)
		{
            return this.authData.g(value);
		}

		protected internal int SetBillingData(string value)
		{
            return this.billingData.g(value);
		}

		protected internal int SetShippingData(string value)
		{
            return this.shippingData.g(value);
		}

		protected internal int SetTipAmount(int value)
		{
			this.tipAmount = value;
			return 0;
		}

		protected internal int SetRecurring(bool value)
		{
			this.recurring = value;
			return 0;
		}

		protected internal int SetPayeeData(string value)
		{
            return this.payeeData.g(value);
		}

		protected internal int SetExtraData(string value)
		{
            return this.extraData.g(value);
		}

		protected internal int SetSequenceNumber(int value)
		{
			this.sequenceNumber = value;
			return 0;
		}

		#endregion
		
		#region Public Properties
		public int RevisionNumber()
		{
			return this.revisionNumber;
		}

		public string GetTransactionCode()
		{
            return this.transactionCode.S();
		}

		public string GetAccountData()
		{
            return this.accountData.S();
		}

		public string GetTerminalData()
		{
            return this.terminalData.S();
		}

		public string GetMerchantData()
		{
            return this.merchantData.S();
		}

		public int CommercialCardType()
		{
			return this.commercialCardType;
		}

		public string GetOrderData()
		{
            return this.orderData.S();
		}

		public string GetCustomerData()
		{
            return this.customerData.S();
		}

		public string GetCardData()
		{
            return this.cardData.S();
		}

		public string GetAuthData()
		{
            return this.authData.S();
		}

		public string GetBillingData()
		{
            return this.billingData.S();
		}

		public string GetShippingData()
		{
            return this.shippingData.S();
		}

		public int TipAmount()
		{
			return this.tipAmount;
		}

		public bool IsRecurring()
		{
			return this.recurring;
		}

		public string GetPayeeData()
		{
            return this.payeeData.S();
		}

		public string GetExtraData()
		{
            return this.extraData.S();
		}
		
		public int SequenceNumber()
		{
			return this.sequenceNumber;
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Zeroes the numeric fields, clears recurring, and calls q on every buffer. It always
		/// returns 0.
		/// </summary>
		public int Reset()
		{
			this.transactionCode.q();
			this.accountData.q();
			this.terminalData.q();
			this.merchantData.q();
			
			this.revisionNumber = 0;

			this.commercialCardType = 0;
			this.orderData.q();
			this.customerData.q();
			this.cardData.q();
			this.authData.q();
			this.billingData.q();
			this.shippingData.q();

			this.tipAmount = 0;
			this.recurring = false;
			this.payeeData.q();
			this.extraData.q();
			this.sequenceNumber = 0;

			return 0;
		}
		/// <summary>
		/// MemberwiseClone copies the int and bool fields by value. The result is returned as
		/// object, so callers cast it back to TransactionData2.
		/// </summary>
		public object Copy() 
		{
			// Each buffer is copied into a new one, so the copy keeps its text when the original is reset or set again.
			TransactionData2 copy = (TransactionData2)this.MemberwiseClone();
			copy.transactionCode = TextBuffer.Copy(this.transactionCode);
			copy.accountData = TextBuffer.Copy(this.accountData);
			copy.terminalData = TextBuffer.Copy(this.terminalData);
			copy.merchantData = TextBuffer.Copy(this.merchantData);
			copy.orderData = TextBuffer.Copy(this.orderData);
			copy.customerData = TextBuffer.Copy(this.customerData);
			copy.cardData = TextBuffer.Copy(this.cardData);
			copy.authData = TextBuffer.Copy(this.authData);
			copy.billingData = TextBuffer.Copy(this.billingData);
			copy.shippingData = TextBuffer.Copy(this.shippingData);
			copy.payeeData = TextBuffer.Copy(this.payeeData);
			copy.extraData = TextBuffer.Copy(this.extraData);
			return copy;
		}
		#endregion
    }

	#endregion
}

//----------------------------------------------------------------------------
namespace PaymentGateway
{

	#region INTERNAL Classes

    /// <summary>
    /// Sends through WriteCaptureMessage with industry type 1. VoidSale is also reachable through
    /// the DebitVoidTransaction setting. Each operation sets its entry mode just before sending.
    /// </summary>
    internal sealed class DebitTransaction2 : PaymentTransaction2
	{
        /// <summary>
        /// Null unless the constructor's callback is a DebitEvents. When it is null, the On
        /// overrides do nothing.
        /// </summary>
        private DebitEvents dbMgr = null;
        public DebitTransaction2 (Object cb, Object pd) : base (cb, pd) 
        {
            if (cb is DebitEvents)
                dbMgr = (DebitEvents)cb;

			try	{
				ResetState();
			} catch (EngineException) { }
		}

		public override void OnError(int code, string description)
		{
			if (dbMgr != null)
				dbMgr.FireError(code,description);
		}

		public override void OnSendBytes(byte[] data)
		{
			if (dbMgr != null)
				dbMgr.FireDataPacketIn(data);
		}

		public override void OnReceiveBytes(byte[] data)
		{
			if (dbMgr != null)
				dbMgr.FireDataPacketOut(data);
		}

		public override void OnStatusText(string text)
		{
			if (dbMgr != null)
				dbMgr.FireStatus(text);
		}

		public override void OnConnected(int code, string description)
		{
			if (dbMgr != null)
				dbMgr.FireConnected(code,description);
		}

		public override void OnDisconnected(int code, string description)
		{
			if (dbMgr != null)
				dbMgr.FireDisconnected(code,description);
		}


		#region Public Properties

		public string ReadResponse()
		{
			return Transaction.GetFoodAmount();
		}

		public string GetDateCode()
		{
			return Transaction.GetBeverageAmount();
		}

		public string GetTrackData()
		{
			return Transaction.GetTipAmount();
		}

		#endregion

		#region Public Methods

		public int SetCardNumber(string value)
		{
			return Transaction.SetFoodAmount(value);
		}

		public int SetMerchantId(string value)
		{
			return Transaction.SetBeverageAmount(value);
		}

		public int SetCustomerCode3(string value)
		{
			return Transaction.SetTipAmount(value);
		}

		public override int ResetState()
		{
			return base.ResetState();
		}

		#endregion
			
		#region Internal Methods
		/// <summary>
		/// The DebitVoidTransaction name starts VoidSale with reader.c() and returns the empty
		/// string. Any other name goes to base.ReadSetting.
		/// </summary>
		protected internal override string ReadSetting(FieldReader reader)
		{
			if (reader.c("DebitVoidTransaction"))
			{
				this.VoidSale(reader.c());
			}
			else
			{
				return base.ReadSetting(reader);
			}
			return "";
		}


		/// <summary>
		/// An AuthOnly with entry mode "4" is refused for pinless debit and for cards that require
		/// a debit PIN.
		/// </summary>
		public int SendData()
		{
			int result = 0;
			if ((this.IsPinlessDebit())||(this.RequiresDebitPin()))
			{
				throw new EngineException(593,"AuthOnly is not available for Debit and EBT Cards.");
			}
			this.SetEntryMode("4"); // Card_Authorized.
			this.SendTransaction();
			return result;
		}

		/// <summary>
		/// The transaction type code decides the entry mode: "P" gives "V", and "B" or "F" gives
		/// "B". Any other code throws before anything is sent.
		/// </summary>
		public int GetAddressValue()
		{
			int result = 0;

			if (this.CompareText(this.GetTransactionTypeCode(),"P") == 0)
			{
				this.SetEntryMode("V"); // Balance Inquiry.
			}
			else if ((this.CompareText(this.GetTransactionTypeCode(),"B") == 0)||(this.CompareText(this.GetTransactionTypeCode(),"F") == 0))
			{
				this.SetEntryMode("B"); // Balance Inquiry.
			}
			else
			{
				throw new EngineException(593,"BalanceInquiry is only available for EBT and Pre-Paid cards.");
			}

			this.SendTransaction();
			return result;
		}

		/// <summary>
		/// The reverse of SendData. A refund is sent only for pinless debit or cards that require a
		/// debit PIN. Any other card throws code 593.
		/// </summary>
		public int GetCashierId()
		{
			int result = 0;
			if ((!this.IsPinlessDebit())&&(!this.RequiresDebitPin()))
			{
				throw new EngineException(593,"Credit Card refunds must be performed offline using the OmahaDetailRecord component.");
			}
			this.SetEntryMode("2"); // Refund.
			this.SendTransaction();
			return result;
		}

		/// <summary>
		/// Sets the card type from the transaction type code here, and SendTransaction then sets it
		/// again from the same code.
		/// </summary>
		public int Sale()
		{
			int result = 0;
			this.SetEntryMode("1"); // Sale.
			Transaction.SetCardType(this.GetTransactionTypeCode());
			this.SendTransaction();
			return result;
		}

		/// <summary>
		/// Saves the card data and the current aggregate XML, then loads the given aggregate. It
		/// requires card type "D" and transaction code "1". On an EngineException it restores both,
		/// sets the card type back to 0, and throws a new exception with the same code and
		/// description. On success it restores only the card data, so the loaded aggregate and
		/// entry mode "5" remain.
		/// </summary>
		public int VoidSale(string value)
		{
			int r = 0;
			CardData2 saveCtxt = new CardData2();
			TextBuffer status = new TextBuffer();
			try
			{
				Transaction.ExportCardData(saveCtxt);
				Transaction.WriteAggregateXml(status);
				Transaction.LoadAggregate(value);
				if ((Transaction.GetCardType() != "D")||(Transaction.GetTransactionCode() != "1"))
				{
					throw new EngineException(593, "Only Debit Card Sale transactions can be voided!");
				}
				this.SetCardType(1);
				this.SetEntryMode("5"); // Card_Void.
				this.SendTransaction();
			}
			catch (EngineException e)
			{
				Transaction.ImportCardData(saveCtxt);
				Transaction.LoadAggregate(status.S());
				this.SetCardType(0);
				throw new EngineException(e.GetCode(), e.GetDescription());
			}
			Transaction.ImportCardData(saveCtxt);
			this.SetCardType(0);
			return r;
		}

		/// <summary>
		/// Only transaction type code "B" may withdraw. Every other code throws before anything is
		/// sent.
		/// </summary>
		public int Withdraw()
		{
			int result = 0;
			if (this.CompareText(this.GetTransactionTypeCode(),"B") != 0)
			{
				throw new EngineException(593, "Withdraw is only available for EBT Cash Benefit cards.");
			}
			this.SetEntryMode("M"); // Cash_Withdrawal. 
			this.SendTransaction();
			return result;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Works like the other SendTransaction methods, with the same busy guard, but uses
		/// industry type 1 and WriteCaptureMessage.
		/// </summary>
		private int SendTransaction()
		{
			int result = 0;

			if (this.Interrupted)
				throw new EngineException(143, "Busy performing current action.");

			this.Interrupted = true;
			
			try 
			{
				Transaction.SetIndustryType(1);
				Transaction.SetCardType(this.GetTransactionTypeCode());

				this.WriteCaptureMessage(this.Message);
				this.Transmit(this.Message);
				
			} 
			finally
			{
				this.Interrupted = false;
			}	
			return result;
		}
		#endregion
	}

	#endregion

}

//----------------------------------------------------------------------------
namespace PaymentGateway
{

	#region INTERNAL Classes

    /// <summary>
    /// Sends authorization messages with industry type 0. It shares the sending classes' checks for
    /// AuthOnly, balance inquiry, void and withdraw. Its Refund adds a payment type check, and its
    /// Sale leaves the card type to SendTransaction.
    /// </summary>
    internal sealed class EbtTransaction3 : PaymentTransaction2
	{
        /// <summary>
        /// Null unless the constructor's callback is an AuthEvents. Each On override checks it
        /// before forwarding.
        /// </summary>
        private AuthEvents dbMgr = null;
        public EbtTransaction3 (Object cb, Object pd) : base (cb, pd) 
        {
            if (cb is AuthEvents)
                dbMgr = (AuthEvents)cb;

			try	{
				ResetState();
			} catch (EngineException) { }
		}

		public override void OnError(int code, string description)
		{
			if (dbMgr != null)
				dbMgr.FireError(code,description);
		}

		public override void OnSendBytes(byte[] data)
		{
			if (dbMgr != null)
				dbMgr.FireDataPacketIn(data);
		}

		public override void OnReceiveBytes(byte[] data)
		{
			if (dbMgr != null)
				dbMgr.FireDataPacketOut(data);
		}

		public override void OnStatusText(string text)
		{
			if (dbMgr != null)
				dbMgr.FireStatus(text);
		}

		public override void OnConnected(int code, string description)
		{
			if (dbMgr != null)
				dbMgr.FireConnected(code,description);
		}

		public override void OnDisconnected(int code, string description)
		{
			if (dbMgr != null)
				dbMgr.FireDisconnected(code,description);
		}


		#region Public Methods

		public override int ResetState()
		{
			return base.ResetState();
		}

		#endregion
			
		#region Internal Methods
		/// <summary>
		/// Refuses an AuthOnly for pinless debit and debit PIN cards, then sends entry mode "4".
		/// </summary>
		public int GetAccountNumber()
		{
			int result = 0;
			if ((this.IsPinlessDebit())||(this.RequiresDebitPin()))
			{
				throw new EngineException(593,"AuthOnly is not available for Debit and EBT Cards.");
			}
			this.SetEntryMode("4"); // Card_Authorized.
			this.SendTransaction();
			return result;
		}

		/// <summary>
		/// Same mapping as in DebitTransaction2: "P" gives "V", and "B" or "F" gives "B". Other
		/// codes throw code 593.
		/// </summary>
		public int GetZipValue()
		{
			int result = 0;

			if (this.CompareText(this.GetTransactionTypeCode(),"P") == 0)
			{
				this.SetEntryMode("V"); // Balance Inquiry.
			}
			else if ((this.CompareText(this.GetTransactionTypeCode(),"B") == 0)||(this.CompareText(this.GetTransactionTypeCode(),"F") == 0))
			{
				this.SetEntryMode("B"); // Balance Inquiry.
			}
			else
			{
				throw new EngineException(593,"BalanceInquiry is only available for EBT and Pre-Paid cards.");
			}

			this.SendTransaction();
			return result;
		}

		/// <summary>
		/// The payment type check comes first, so payment type 2 throws its own message even for a
		/// debit PIN card. After that, only pinless debit or debit PIN cards may refund.
		/// </summary>
		public int Refund()
		{
			int result = 0;
			if (this.GetPaymentType() == 2)
			{
				throw new EngineException(593, "Cash Benefit cards do not support Refund transactions.  Ensure that the EBTPaymentType property is set correctly.");
			}
			if ((!this.IsPinlessDebit())&&(!this.RequiresDebitPin()))
			{
				throw new EngineException(593,"Credit Card refunds must be performed offline using the OmahaDetailRecord component.");
			}
			this.SetEntryMode("2"); // Refund.
			this.SendTransaction();
			return result;
		}

		public int Sale()
		{
			int result = 0;
			this.SetEntryMode("1"); // Sale.
			this.SendTransaction();
			return result;
		}

		/// <summary>
		/// If loading or sending throws an EngineException, the saved card data and aggregate are
		/// put back and the card type returns to 0. After a successful send, only the card data is
		/// put back.
		/// </summary>
		public int VoidSale(string value)
		{
			int r = 0;
			CardData2 saveCtxt = new CardData2();
			TextBuffer status = new TextBuffer();
			try
			{
				Transaction.ExportCardData(saveCtxt);
				Transaction.WriteAggregateXml(status);
				Transaction.LoadAggregate(value);
				if ((Transaction.GetCardType() != "D")||(Transaction.GetTransactionCode() != "1"))
				{
					throw new EngineException(593, "Only Debit Card Sale transactions can be voided!");
				}

				this.SetCardType(1);
				this.SetEntryMode("5"); // Card_Void.
				this.SendTransaction();
			}
			catch (EngineException e)
			{
				Transaction.ImportCardData(saveCtxt);
				Transaction.LoadAggregate(status.S());
				this.SetCardType(0);
				throw new EngineException(e.GetCode(), e.GetDescription());
			}
			Transaction.ImportCardData(saveCtxt);
			this.SetCardType(0);
			return r;
		}

		/// <summary>
		/// Only transaction type code "B" passes, and then entry mode "M" is sent.
		/// </summary>
		public int Withdraw()
		{
			int result = 0;
			if (this.CompareText(this.GetTransactionTypeCode(),"B") != 0)
			{
				throw new EngineException(593, "Withdraw is only available for EBT Cash Benefit cards.");
			}
			this.SetEntryMode("M"); // Cash_Withdrawal. 
			this.SendTransaction();
			return result;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Uses the same Interrupted guard and finally reset as the other senders, with industry
		/// type 0 and an authorization message.
		/// </summary>
		private int SendTransaction()
		{
			int result = 0;

			if (this.Interrupted)
				throw new EngineException(143, "Busy performing current action.");

			this.Interrupted = true;
			
			try 
			{
				Transaction.SetIndustryType(0);
				Transaction.SetCardType(this.GetTransactionTypeCode());

				this.WriteAuthorizationMessage(this.Message);
				this.Transmit(this.Message);
				
			} 
			finally
			{
				this.Interrupted = false;
			}	
			return result;
		}
		#endregion
	}

	#endregion
}

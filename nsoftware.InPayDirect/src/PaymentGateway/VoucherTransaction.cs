/*
 * Relays voucher and benefit requests to the debit transaction engine. The setters store their
 * values in voucher-specific fields. ValidateRequest enforces per-type rules before the base
 * checks run. Engine callbacks go to the owner only when the owner is a DebitEventSink. Reset runs
 * once during construction, so a new object starts with reimbursement attribute 0 and sharing
 * group N.
 */
namespace PaymentGateway
{
	/// <summary>
	/// Food-stamp and voucher transactions; only category 1 transaction types are accepted.
	/// </summary>
	internal sealed class VoucherTransaction : TransactionBase
	{
		/// <summary>
		/// Stays null unless the constructor's owner is a DebitEventSink. Every On* override checks
		/// it, so with any other owner those callbacks do nothing beyond the base calls.
		/// </summary>
		private DebitEventSink eventSink;

		public VoucherTransaction(object owner, object token) : base(owner, token)
		{
			if (owner is DebitEventSink)
			{
				eventSink = (DebitEventSink)owner;
			}
			// Reset errors during construction are ignored so the object is still created.
			try
			{
				Reset();
			}
			catch (EngineException)
			{
			}
		}

		public override void Reset()
		{
			base.Reset();
			// Runs after base.Reset, so every reset ends with these two voucher values in place.
			SetReimbursementAttribute(0);
			((TransactionClient)this).SetSharingGroup("N");
		}

		/// <summary>
		/// The new modifier hides the base setter only on calls made through a VoucherTransaction
		/// reference; through a base reference the base version runs instead.
		/// </summary>
		public new int SetApprovalCode(string value)
		{
			return SetVoucherApprovalCode(value);
		}

		public new int SetDeviceCode(string value)
		{
			return SetVoucherSerialNumber(value);
		}

		public int SetTransactionType(int value)
		{
			// Any value whose MapTransactionCategory is not 1 is refused with error 503 before
			// SetDebitTransactionType is reached, so the earlier type stays in place.
			if (MapTransactionCategory(value) == 1)
			{
				return SetDebitTransactionType(value);
			}
			throw new EngineException(503, "Invalid value for TransactionType.");
		}

		public string GetApprovalCode()
		{
			return GetVoucherApprovalCode();
		}

		public new string GetCardPin()
		{
			// Returns the voucher serial number, which is the value SetDeviceCode stores.
			return this.GetVoucherSerialNumber();
		}

		public int GetTransactionType()
		{
			return GetDebitTransactionType();
		}

		protected internal override int ValidateRequest()
		{
			// The checks treat a v() result of 0 as an unset field.
			if (GetDebitTransactionType() == 10)
			{
				if (VoucherSerialNumber.v() == 0)
				{
					throw new EngineException(593, "You must set the VoucherNumber for this transaction type.");
				}
				if (VoucherApprovalCode.v() == 0)
				{
					throw new EngineException(593, "You must set the VoucherCode for this transaction type.");
				}
			}
			if (GetDebitTransactionType() >= 8 && GetDebitTransactionType() <= 11)
			{
				if (MerchantFcsId.v() == 0)
				{
					throw new EngineException(593, "You must set the MerchantFCSId for Food Stamp transactions.");
				}
			}
			// Every voucher type except 10 requires both KSN and PIN.
			if (CardKsn.v() == 0 || CardPin.v() == 0)
			{
				if (GetDebitTransactionType() != 10)
				{
					throw new EngineException(593, "The CardKSN and CardPIN are required for this transaction type.");
				}
			}
			// Cash back above zero is refused for types 8 to 11, 12 and 14, each with its own
			// message; any other type falls out of the switch and continues.
			if (CashBackAmount.v() > 0)
			{
				switch (GetDebitTransactionType())
				{
				case 8:
				case 9:
				case 10:
				case 11:
					throw new EngineException(593, "Food Stamp transactions may not receive cash back.");
				case 12:
					throw new EngineException(593, "Cash Benefit Withdrawals may not specify a Cash Back amount. The amount to withdrawal must be specified in TransactionType.");
				case 14:
					throw new EngineException(593, "Balance inquiries cannot receive cash back.");
				}
			}
			// Type 10 rejects entry sources 0, 1 and 6, so a voucher must be keyed.
			if (GetDebitTransactionType() == 10)
			{
				switch (cardData.EntryDataSource())
				{
				case 0:
				case 1:
				case 6:
					throw new EngineException(593, "Food Stamp Voucher transactions must be manually keyed.");
				}
			}
			// Base validation runs only after every voucher rule passes, so voucher errors are
			// reported first.
			return base.ValidateRequest();
		}

		public int ProcessVoucher()
		{
			return ProcessTransaction();
		}

		public override void OnDataSent(byte[] data)
		{
			if (eventSink != null)
			{
				eventSink.FireDataPacketIn(data);
			}
		}

		public override void OnDataReceived(byte[] data)
		{
			if (eventSink != null)
			{
				eventSink.FireDataPacketOut(data);
			}
		}

		public override void OnError(int code, string description)
		{
			if (eventSink != null)
			{
				eventSink.FireError(code, description);
			}
		}

		public override void OnConnected(int code, string description)
		{
			base.OnConnected(code, description);
			if (eventSink != null)
			{
				eventSink.FireConnected(code, description);
			}
		}

		public override void OnDisconnected(int code, string description)
		{
			base.OnDisconnected(code, description);
			if (eventSink != null)
			{
				eventSink.FireDisconnected(code, description);
			}
		}
	}
}

/*
 * Runs a transaction request by setting a type code on the base transaction and calling
 * ProcessTransaction, with ValidateRequest checking the type-specific rules before it defers to
 * the base checks. The processor choice drives the SharingGroup value, and Reset restores this
 * class's defaults on top of the base reset. ReadSetting handles four named settings before
 * falling back to the base. Connection, data and error callbacks are passed on to the owner when
 * it is a CreditEventSink, and are dropped otherwise.
 */
namespace PaymentGateway
{
	/// <summary>
	/// Debit sale, return and balance requests; each entry point sets its transaction type before
	/// processing.
	/// </summary>
	internal sealed class CreditTransaction : TransactionBase
	{
		/// <summary>
		/// Null when the owner is not a CreditEventSink; every forwarding callback below then does
		/// nothing beyond its base call.
		/// </summary>
		private CreditEventSink eventSink;

		public CreditTransaction(object owner, object token) : base(owner, token)
		{
			if (owner is CreditEventSink)
			{
				eventSink = (CreditEventSink)owner;
			}
			try
			{
				// An EngineException from Reset is swallowed, so construction does not fail on it.
				Reset();
			}
			catch (EngineException)
			{
			}
		}

		/// <summary>
		/// Processor 1 uses sharing group "N" and all others "Y", so changing processor resets the
		/// group.
		/// </summary>
		protected internal override int SetProcessor(int processor)
		{
			base.SetProcessor(processor);
			if (processor == 1)
			{
				((TransactionClient)this).SetSharingGroup("N");
			}
			else
			{
				((TransactionClient)this).SetSharingGroup("Y");
			}
			return 0;
		}

		public override void Reset()
		{
			// Runs after base.Reset, so these values replace whatever the base sets. SharingGroup
			// becomes "Y" whatever the processor is; only a later SetProcessor(1) gives "N".
			base.Reset();
			SetReimbursementAttribute(0);
			cardData.SetEntryDataSource(1);
			((TransactionClient)this).SetSharingGroup("Y");
		}

		public new int ProcessSale()
		{
			SetDebitTransactionType(5);
			return ProcessTransaction();
		}

		public new int GetRentalDuration()
		{
			SetDebitTransactionType(6);
			return ProcessTransaction();
		}

		/// <summary>
		/// Sends an amount of "0" with type 7, one of the types allowed a zero amount.
		/// </summary>
		public new int GetIncrementalTransId()
		{
			((TransactionClient)this).SetGenKey("0");
			SetDebitTransactionType(7);
			return ProcessTransaction();
		}

		protected internal override int ValidateRequest()
		{
			// Type 6 requires the original purchase date, and no other type may carry one.
			if (GetDebitTransactionType() == 6 && OriginalPurchaseDate.c(""))
			{
				throw new EngineException(593, "The OriginalPurchaseDate property is required for Credit transactions.");
			}
			if (OriginalPurchaseDate.v() > 0 && GetDebitTransactionType() != 6)
			{
				throw new EngineException(593, "OriginalPurchaseDate is only valid for Credit transactions.");
			}
			// Industry type 5 passes only with processor 1, while type 6 is rejected for every
			// processor; for example, industry 5 with processor 2 throws 593.
			if (GetIndustryType() == 5 && GetProcessor() != 1)
			{
				throw new EngineException(593, "Debit cards are not supported for the Hotel IndustryType.");
			}
			if (GetIndustryType() == 6)
			{
				throw new EngineException(593, "Debit cards are not supported for the Auto Rental IndustryType.");
			}
			if (SharingGroup.v() == 0)
			{
				throw new EngineException(593, "SharingGroup is a required property.");
			}
			// The base checks run only after every check above has passed.
			return base.ValidateRequest();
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

		/// <summary>
		/// When setting.y() is true, a matched setting returns its current value as text; otherwise
		/// the value is stored and an empty string is returned. Names not matched here fall through
		/// to base.ReadSetting.
		/// </summary>
		protected internal override string ReadSetting(FieldReader setting)
		{
			if (setting.c("EMVData"))
			{
				if (setting.y())
				{
					return GetEmvData();
				}
				SetEmvData(setting.c());
				return "";
			}
			// ResponseEMVData is read-only; a write reaches the base handler.
			if (setting.c("ResponseEMVData"))
			{
				if (setting.y())
				{
					return GetResponseEmvData();
				}
			}
			else if (setting.c("RentalDuration"))
			{
				if (setting.y())
				{
					return "" + ((TransactionClient)this).GetRentalDuration();
				}
				SetRentalDuration(setting.Q());
				return "";
			}
			else if (setting.c("PrestigiousIndicator"))
			{
				if (setting.y())
				{
					return "" + ((TransactionClient)this).GetPrestigiousIndicator();
				}
				SetPrestigiousIndicator(setting.Q());
				return "";
			}
			return base.ReadSetting(setting);
		}
	}
}

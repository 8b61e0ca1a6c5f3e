/*
 * Runs prepaid transactions keyed by the debit transaction type. SetPrestigiousIndicator accepts
 * only types that MapTransactionCategory puts in category 2 or 3. Prepare then adjusts sharing
 * group, GenKey, cashback and incremental id for that type. It submits through SubmitTransaction
 * for category 3 and through ProcessTransaction otherwise. ValidateRequest applies prepaid rules
 * before the base checks, and events reach the component only when it implements
 * IPaymentComponent.
 */
namespace PaymentGateway
{
	internal sealed class PrepaidTransaction:TransactionBase
	{
		/// <summary>
		/// Null unless the constructor's component implements IPaymentComponent; every forwarder
		/// checks it.
		/// </summary>
		private IPaymentComponent payment;
		public PrepaidTransaction(object component,object settings):base(component,settings)
		{
			if (component is IPaymentComponent)
			{
				payment = (IPaymentComponent)component;
			}
			try
			{
				Reset();
			}
			catch(EngineException)
			{
			}
		}
		public override void Reset()
		{
			base.Reset();
		}
		public int SetPrestigiousIndicator(int type)
		{
			// A type in any other category throws 503 before SetDebitTransactionType is called.
			if (MapTransactionCategory(type) == 2 || MapTransactionCategory(type) == 3)
			{
				return SetDebitTransactionType(type);
			}
			throw new EngineException(503,"Invalid value for TransactionType.");
		}
		public int GetMagneticStripe()
		{
			return GetDebitTransactionType();
		}
		public int Prepare()
		{
			int result = 0;
			// Only type 23 gets sharing group "Y"; every other type gets "N".
			bool boolVal = !(GetDebitTransactionType() == 23);
			if (!boolVal)
			{
				((TransactionClient)this).SetSharingGroup("Y");
			}
			else
			{
				((TransactionClient)this).SetSharingGroup("N");
			}
			// Types 20 and 24 reset GenKey to "0" and clear the cashback amount.
			boolVal = GetDebitTransactionType() != 20 && !(GetDebitTransactionType() == 24);
			if (!boolVal)
			{
				((TransactionClient)this).SetGenKey("0");
				SetCashBackAmount("");
			}
			// The incremental transaction id is kept only for type 16.
			boolVal = GetDebitTransactionType() == 16;
			if (!boolVal)
			{
				SetIncrementalTransId("");
			}
			MerchantCity("@");
			// Category 3 goes through SubmitTransaction, every other category through
			// ProcessTransaction.
			boolVal = !(GetTransactionCategory() == 3);
			if (!boolVal)
			{
				result = SubmitTransaction();
			}
			else
			{
				result = ProcessTransaction();
			}
			return result;
		}

		protected internal override int ValidateRequest()
		{
			// Type 16 requires an original purchase date.
			bool boolVal = !(GetMagneticStripe() == 16);
			if (!boolVal)
			{
				boolVal = !(D(GetOriginalPurchaseDate()) == 0);
				if (!boolVal)
				{
					throw new EngineException(593,"OriginalPurchaseDate is required for refund transactions.");
				}
			}
			// EntryDataSource 0 is allowed only in category 3. Category 3 also throws when the
			// cashback amount passes its > 0 test.
			boolVal = cardData.EntryDataSource() != 0 || GetTransactionCategory() == 3;
			if (!boolVal)
			{
				throw new EngineException(593,"Track1 data is only valid for prepaid cards.");
			}
			boolVal = !(GetTransactionCategory() == 3);
			if (!boolVal)
			{
				boolVal = D(GetCashBackAmount()) <= 0;
				if (!boolVal)
				{
					throw new EngineException(593,"CashBack is not applicable for prepaid cards.");
				}
			}
			return base.ValidateRequest();
		}
		public string GetRentalDuration()
		{
			// Only type 23 gets past this check; other types throw 593 before BuildDetailAggregate
			// runs.
			if (GetDebitTransactionType() != 23)
			{
				throw new EngineException(593,"Only Prepaid Card Purchase transactions can be settled.");
			}
			return BuildDetailAggregate();
		}

		public override void OnDataSent(byte[] data)
		{
			if (payment != null)
			payment.FireDataPacketIn (data);
		}
		public override void OnDataReceived(byte[] data)
		{
			if (payment != null)
			payment.FireDataPacketOut(data);
		}
		public override void OnError(int errorcode,string description)
		{
			if (payment != null)
			payment.FireError(errorcode,description);
		}
		public override void OnConnected(int StatusCode,string Description)
		{
			base.OnConnected(StatusCode,Description);
			if (payment != null)
			payment.FireConnected(StatusCode,Description);
		}

		public override void OnDisconnected(int StatusCode,string Description)
		{
			base.OnDisconnected(StatusCode,Description);
			if (payment != null)
			payment.FireDisconnected(StatusCode,Description);
		}
		protected internal override string ReadSetting(FieldReader setting)
		{
			// When y() holds, ResponseBankId returns GetResponseApprovalCode; otherwise the
			// setting falls through to the base class.
			bool skip = !setting.c("ResponseBankId");
			if (!skip)
			{
				skip = !setting.y();
				if (!skip)
				{
					return GetResponseApprovalCode();
				}
			}
			return base.ReadSetting(setting);
		}
	}
}

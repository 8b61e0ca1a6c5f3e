/*
 * Drives e-commerce card transactions. Reset loads defaults, and SetTransactionType picks the
 * approval code and sharing group. Authorize or Capture then set the batch number, run
 * ValidateTransaction and call SubmitTransaction. ValidateTransaction throws EngineException 593
 * at the first rule that fails, so later checks never run after a failure. Connection, data and
 * status events are passed on to the owning component only when it implements IPaymentComponent2.
 */
namespace PaymentGateway
{
	internal sealed class EcommerceTransaction:TransactionClient
	{
		/// <summary>
		/// Null when the constructor's component does not implement IPaymentComponent2; every
		/// forwarding method checks for that.
		/// </summary>
		IPaymentComponent2 payment;
		/// <summary>
		/// Reset sets this to 0 with approval code "7", the same pair that SetTransactionType(0)
		/// produces.
		/// </summary>
		int transactionType  = 0;
		public EcommerceTransaction(object component,object settings):base(component,settings)
		{
			if (component is IPaymentComponent2)
			{
				payment = (IPaymentComponent2)component;
			}
			// Exceptions from Reset are swallowed so construction still succeeds; steps after the
			// failing one are skipped.
			try
			{
				Reset();
			}
			catch(EngineException)
			{
			}
		}
		public ResponseData2 GetSnapshot()
		{
			return BuildAggregate();
		}
		public int SetTransactionType(int type)
		{
			// Accepts 0 through 4; 4 has no case below, so it only sets sharing group "Y" and
			// keeps the earlier approval code.
			if (type < 0 || type > 4)
			{
				throw new EngineException(502, "Invalid TransactionType");
			}
			transactionType = type;
			// Set first so every type starts from "Y". Example: SetTransactionType(2) ends with
			// approval code "2" and sharing group "R".
			SetSharingGroup("Y");
			switch (transactionType)
			{
				case 0:
				    SetApprovalCode("7");
				    break;
				case 1:
				    SetApprovalCode("1");
				    break;
				case 2:
				    SetApprovalCode("2");
				    SetSharingGroup("R");
				    break;
				case 3:
				    SetApprovalCode("3");
				    break;
			}
			return 0;
		}
		public int GetTransactionType()
		{
			return transactionType;
		}
		public override void Reset()
		{
			base.Reset();
			SetDeviceCode("Q");
			SetSharingGroup("Y");
			SetBatchNumber(0);
			MerchantCity("N");
			cardData.ResetCard();
			cardData.SetEntryDataSource(4);
			SetApprovalCode("7");
			SetXid("");
			SetCavv("");
			SetIndustryType(4);
			SetCustomerAddress("");
			SetCustomerZip("");
			SetGenKey("0");
			SetTransactionNumber(0);
			cardData.SetEntryDataSource(4);
			transactionType = 0;
		}
		protected internal override string ReadSetting(FieldReader setting)
		{
			// When setting.c("IsBillPayment") holds and y() is true, this returns "True" or
			// "False"; when y() is false, it stores I() and returns "". Other settings go to the
			// base class.
			bool skip = !setting.c("IsBillPayment");
			if (!skip)
			{
				skip = !setting.y();
				if (!skip)
				{
					return GetIsBillPayment() ? "True" : "False";
				}
				SetIsBillPayment(setting.I());
				return "";
			}
			return base.ReadSetting(setting);
		}
		private int ValidateTransaction()
		{
			ValidateMerchantInfo();
			switch (aciCode.tm(0))
			{
				case 'N':
				case 'P':
				case 'R':
				case 'Y':
				{
				    break;
				}
				case 'I':
				{
				    bool hasIncrement = !(incrementalTransId.v() == 0);
				    if (!hasIncrement)
				    {
					    throw new EngineException(593, "You must set the IncrementalTransId configuration setting with the transaction id of the authorization you wish to increment.");
				    }
				    // The flag is reused for the industry check: GetIndustryType must return 5 or
				    // 6.
				    hasIncrement = GetIndustryType() == 6 || GetIndustryType() == 5;
				    if (!hasIncrement)
				    {
					    throw new EngineException(593, "Incremental Authorizations are only supported in the Auto Rental and Hotel IndustryTypes.");
				    }
				    break;
				}
				default:
				{
				    throw new EngineException(593, "Invalid ACI.");
				}
			}
			bool valid = cardData.IsCardPresent();
			if (!valid)
			{
				throw new EngineException(593, "Specified EntryDataSource is not valid for E-Commerce transactions.");
			}
			valid = !cardData.IsCardPresent() || cardData.EntryDataSource() == 4;
			if (!valid)
			{
				// Only reported through the component's error event, without throwing, so
				// validation goes on.
				RaiseError(593, "The Entry Data Source should be edsManualEntryNoCardReader for E-Commerce transactions. Changing this value may result in a transaction failure or downgrade.");
			}
			valid = eciCode.tm(0) >= '1' && eciCode.tm(0) <= '8';
			if (!valid)
			{
				throw new EngineException(593, "Specified ECI is not valid for E-Commerce transactions.");
			}
			valid = D(cardData.AccountNumber()) != 0 || D(GetToken()) != 0;
			if (!valid)
			{
				throw new EngineException(593, "Missing CardNumber.");
			}
			// The amount check is skipped when IsAttended returns 4 or 5; for any other value,
			// cardNumber.h() must be nonzero.
			valid = IsAttended() == 4 || IsAttended() == 5;
			if (!valid)
			{
				valid = cardNumber.h() != 0;
				if (!valid)
				{
					throw new EngineException(593, "You must send a non-zero TransactionAmount.");
				}
			}
			// False only when all three merchant values pass their > 0 test, and then none may
			// begin with a space. Otherwise all three must be zero. Example: site id and region
			// set with channel empty reaches the else branch and throws.
			valid = !(D(GetMerchantSiteId()) > 0 && D(GetMerchantRegion()) > 0) || !(D(GetMerchantChannel()) > 0);
			if (!valid)
			{
				valid = !(GetMerchantSiteId()[0] == ' ');
				if (!valid)
				{
					throw new EngineException(593, "Merchant.Name cannot start with a space.");
				}
				valid = !(GetMerchantRegion()[0] == ' ');
				if (!valid)
				{
					throw new EngineException(593, "Merchant.ServicePhone cannot start with a space.");
				}
				valid = !(GetMerchantChannel()[0] == ' ');
				if (!valid)
				{
					throw new EngineException(593, "Merchant.State cannot start with a space.");
				}
			}
			else
			{
				valid = D(GetMerchantSiteId()) == 0 && D(GetMerchantRegion()) == 0 && D(GetMerchantChannel()) == 0;
				if (!valid)
				{
					throw new EngineException(593, "Merchant Name, ServicePhone, and State must ALL be specified, or ALL be empty.");
				}
			}
			// Reset sets this to 0, so callers must set a transaction number after each Reset or
			// validation fails here.
			valid = GetTransactionNumber() != 0;
			if (!valid)
			{
				throw new EngineException(593, "The TransactionNumber cannot be 0.");
			}
			// A key block is required only for processor 1 with an encryption mode above 0.
			valid = !(GetProcessor() == 1 && GetEncryptionMode() > 0) || D(GetKeyBlock()) != 0;
			if (!valid)
			{
				throw new EngineException(593, "You must specify the HeartlandKeyBlock value when using Heartland E3 Encryption.");
			}
			return 0;
		}
		public int Authorize()
		{
			// Retry is used up here: a retried authorization gets batch number 2 and clears the
			// flag, so the next call goes back to 0.
			if (Retry)
			{
				SetBatchNumber(2);
				Retry = false;
			}
			else
			{
				SetBatchNumber(0);
			}
			ValidateTransaction();
			return SubmitTransaction();
		}

		public int Capture()
		{
			if (Retry)
			{
				SetBatchNumber(5);
				Retry = false;
			}
			else
			{
				SetBatchNumber(4);
			}
			// GenKey and sharing group are put back to their Reset values, overriding what
			// SetTransactionType chose.
			SetGenKey("0");
			SetSharingGroup("Y");
			ValidateTransaction();
			return SubmitTransaction();
		}
		public override void OnDataSent(byte[] data)
		{
			if (payment != null)
			payment.FireDataPacketIn(data);
		}
		public override void OnDataReceived(byte[] data)
		{
			if (payment != null)
			payment.FireDataPacketOut(data);
		}
		public void RaiseError(int errorcode,string description)
		{
			if (payment != null)
			payment.FireError(errorcode ,description );
		}
		public override void OnConnected(int StatusCode,string Description)
		{
			// Base handling runs before the component is notified.
			base.OnConnected(StatusCode,Description);
			if (payment != null)
			{
				payment.FireConnected(StatusCode,Description);
			}
		}

		public override void OnDisconnected(int StatusCode,string Description)
		{
			base.OnDisconnected(StatusCode,Description);
			if (payment != null)
			{
				payment.FireDisconnected(StatusCode,Description);
			}
		}
		public override void OnStatusUpdate(string p, string d, string h, string c)
		{
			if (payment != null)
			payment.FireResponse(p,d,h,c);
		}
	}
}

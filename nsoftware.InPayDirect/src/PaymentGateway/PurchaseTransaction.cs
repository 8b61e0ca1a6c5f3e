/*
 * Sends card requests with industry type 1 and payment indicator M, passing events to the owner
 * when it implements IPaymentService. Plain authorizations, sales and pre-authorizations all go
 * through SendAuthorization, which stores its authControl value as the request type.
 * BuildDetailAggregate later refuses request types 1 and 2. Five medical-amount fields are exposed
 * through setter and getter pairs with unrelated names, and SetTransactionData empties them before
 * a sale or pre-authorization.
 */
namespace PaymentGateway {
	#region PurchaseTransaction
	using System;
	using System.Security.Cryptography;
	using System.Windows.Forms;

	sealed class PurchaseTransaction : CardTransaction4
	{
		private IPaymentService paymentService=null;

		#region Constructor
		public PurchaseTransaction(object owner, object host) : base(owner, host)
		{
			if (owner is IPaymentService) paymentService = (IPaymentService)owner;
			try
			{
				// An EngineException from ResetState is swallowed, so the object is still created.
				ResetState();
			}
			catch (EngineException) {}
		}
		#endregion

		#region Overridden Events Management

		public override void LogMessage(string message)
		{
			if (paymentService!=null) paymentService.FireStatus(message);
		}

		public override void OnError(int code, string description)
		{
			if (paymentService!=null) paymentService.FireError(code, description);
		}

		public override void OnConnected(int code, string description)
		{
			if (paymentService!=null) paymentService.FireConnected(code, description);
		}

		public override void OnDisconnected(int code, string description)
		{
			if (paymentService!=null) paymentService.FireDisconnected(code, description);
		}

		#endregion

		#region Overridden Methods

		protected internal override string ReadSetting(FieldReader reader)
		{
			if(reader.c("GetTransArmorToken"))
			{
				if(Card.IsCardPresent())
				{
					RequestTokenDetailed(Card.EntryDataSource(), Card.AccountNumber(), Card.ExpirationMonth(), Card.ExpirationYear(), true);
				}
				else
				{
					RequestToken(Card.EntryDataSource(), Card.Track1(), true);
				}

				return "";
			}
	
			return base.ReadSetting(reader);
		}

		#endregion Overridden Methods

		#region Public Methods

		/// <summary>
		/// SetInvoiceNumber, SetDccUsAmount, SetOrderNumber, SetDccTimeZone and SetDccIndicator
		/// write MedicalAmount4, MedicalAmount5, MedicalAmount2, MedicalAmount3 and
		/// TotalMedicalAmount in that order. The getters below read the same fields back in the
		/// same order. GetServiceCode is the TotalMedicalAmount reader used in validation.
		/// </summary>
		public int SetInvoiceNumber(string value)
		{
			return MedicalAmount4.g(value);
		}

		public int SetDccUsAmount(string value)
		{
			return MedicalAmount5.g(value);
		}

		public int SetOrderNumber(string value)
		{
			return MedicalAmount2.g(value);
		}

		public int SetDccTimeZone(string value)
		{
			return MedicalAmount3.g(value);
		}

		public int SetDccIndicator(string value)
		{
			return TotalMedicalAmount.g(value);
		}

		public string GetInvoiceNumber()
		{
			return MedicalAmount4.S();
		}

		public string GetModeIndicator()
		{
			return MedicalAmount5.S();
		}

		public string GetOrderNumber()
		{
			return MedicalAmount2.S();
		}

		public string GetDescription()
		{
			return MedicalAmount3.S();
		}

		public string GetServiceCode()
		{
			return TotalMedicalAmount.S();
		}

		public override string BuildDetailAggregate()
		{
			// RequestType holds the authControl last passed to SendAuthorization. So after
			// SubmitSale (1) or SubmitPreAuthorization (2) this throws until ResetState or
			// GetTransactionType sets it back to 0.
			if(GetRequestType() == 1)
			{
				throw new EngineException(-1, "You cannot settle a full reversal transaction. A transaction that has been fully reversed should be removed from the batch entirely.");
			}

			if(GetRequestType() == 2)
			{
				throw new EngineException(-1, "You cannot settle a partial reversal transaction. You should update the SettlementAmount of the original transaction's detail record.");
			}

			return base.BuildDetailAggregate();
		}

		public override int ResetState()
		{
			base.ResetState();
			SetIndustryType(1);
			SetRequestType(0);
			PaymentIndicator.g("M");
			return 0;
		}

		public int GetTransactionType()
		{
			// Sends a plain authorization: AuthorizationType 1 and authControl 0.
			AuthorizationType = 1;
			return SendAuthorization(0);
		}

		public int GetTrack2Data()
		{
			int res = 0;
			ClearResponseFields();
			AuthorizationType = 4;
			((FdmsTransaction)this).SendRequest();
			return res;
		}

		public int Void()
		{
			int res = 0;
			ClearResponseFields();
			AuthorizationType = 5;
			((FdmsTransaction)this).SendRequest();
			return res;
		}

		public int SubmitSale(string requestField1, string requestField2, string approvalCode)
		{
			int res = 0;
			// Order matters: SetTransactionData sets AuthorizationType 3 and copies the fields
			// before SendAuthorization picks the indicators and sends.
			SetTransactionData(requestField1, requestField2, approvalCode, false);
			SendAuthorization(1);
			return res;
		}

		public int SubmitPreAuthorization(string requestField1, string requestField2, string approvalCode)
		{
			int res = 0;
			SetTransactionData(requestField1, requestField2, approvalCode, true);
			SendAuthorization(2);
			return res;
		}

		public override int ValidateRequiredFields()
		{
			// Industry type 4 requires IsCardPresent to be true. After that, the same
			// AccountNumber or Track1 check as in DirectMarketingTransaction applies.
			if(GetIndustryType() == 4 && !Card.IsCardPresent())
			{
				throw new EngineException(593, "Only manually keyed transactions may be sent when the IndustryType is set to Direct Marketing.");
			}

			if(Card.IsCardPresent())
			{
				if(((IEngineAccess)this).D(Card.AccountNumber()) == 0)
				{
					throw new EngineException(593, "You must set a CardNumber and expiration date for manually keyed transactions.");
				}
			}
			else
			{
				if(((IEngineAccess)this).D(Card.Track1()) == 0)
				{
					throw new EngineException(593, "You must set MagneticStripe data when attempting this transaction.");
				}
			}

			// Throws only when W of SubmitKeyUpdate() is strictly less than W of GetServiceCode().
			// Equal values pass.
			if(((IEngineAccess)this).W(SubmitKeyUpdate()) < ((IEngineAccess)this).W(GetServiceCode()))
			{
				throw new EngineException(593, "The TotalMedicalAmount cannot exceed the TransactionAmount.");
			}

			return base.ValidateRequiredFields();
		}

		public int SetTransactionData(string requestField1, string requestField2, string approvalCode, bool skipAuthorization)
		{
			int res = 0;
			AuthorizationType = 3;
			// The five medical-amount fields are emptied so that values from an earlier request do
			// not carry into this one.
			SetDccIndicator("");
			SetOrderNumber("");
			SetDccTimeZone("");
			SetInvoiceNumber("");
			this.SetDccUsAmount("");

			RequestField1.g(requestField1);
			RequestField2.g(requestField2);
			ApprovalCode.g(approvalCode);
			// RequestField3 and TrailingRecord both receive the current SubmitKeyUpdate() value.
			RequestField3.g(SubmitKeyUpdate());
			TrailingRecord.g(SubmitKeyUpdate());

			return res;
		}

		#endregion

		#region Internal Methods

		private int SendAuthorization(int authControl)
		{
			int res = 0;

			TextBuffer authId = new TextBuffer();
			TextBuffer transDate = new TextBuffer();

			// These two transArmor values are captured before ClearResponseFields and written back
			// through r and t after it, so they carry across that call.
			authId.g(transArmor.a());
			transDate.g(transArmor.M());

			// Sale and pre-authorization (1 and 2) copy the payment indicator from
			// CommercialCardType and the mode from CardholderName. A plain authorization (0) uses
			// M and sets mode Y only for entry mode 1, leaving other modes as they were.
			if(authControl == 1 || authControl == 2)
			{
				PaymentIndicator.g(CommercialCardType.S());
				SetModeIndicator(CardholderName.S());
			}
			else
			{
				PaymentIndicator.g("M");
				if(GetCardEntryMode() == 1)
				{
					SetModeIndicator("Y");
				}
			}

			ClearResponseFields();
			transArmor.r(authId.S());
			transArmor.t(transDate.S());
			SetRequestType(authControl);
			((FdmsTransaction)this).SendRequest();

			// After a plain authorization whose response meets all three checks and which is
			// captured, error 599 is raised through OnError as a warning and IsCaptured2 is
			// cleared. The method still returns 0.
			if (authControl == 0 && ResponseAvsCode.c("0000000000") && SequenceId.e("AL") && IsCaptured())
			{
				OnError(599, "Warning: This transaction was authorized for zero dollars! No funds were removed from the FSA card!");
				IsCaptured2=false;
			}

			return res;
		}
		#endregion Internal Methods
	}

	#endregion PurchaseTransaction
}

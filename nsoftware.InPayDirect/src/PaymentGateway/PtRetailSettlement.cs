/*
 * Specializes the shared PaymentTransaction flow for one retail component: it limits the industry
 * type to 0 or 3, adds settlement-mode checks that run before the base ValidateRequiredFields, and
 * forwards error and packet callbacks to an IEngineHost owner when the owner is one. The
 * constructor resets the transaction, which runs the SetIndustryType override, so every instance
 * starts at industry type 0. DuplicateIndicator copies current response values into a
 * ChargeResponseData. GetSettlementMode and SetSettlementMode pass Level2Info through, while the
 * validation reads SettlementMode() instead.
 */
using System;

namespace PaymentGateway {
	internal sealed class PtRetailSettlement : PaymentTransaction {
		private IEngineHost eventTarget;
		
		public PtRetailSettlement(object owner, object target) : base(owner, target) {
			try {
				// The reset runs before eventTarget is set, so an EngineException from it is
				// swallowed here and never reaches an error event.
				ResetTransaction();
			} catch (EngineException) {
				// Exception eaten
			}
			// When the owner is not an IEngineHost, eventTarget stays null and the three On
			// overrides below do nothing.
			if (owner is IEngineHost) {
				eventTarget = (IEngineHost) owner;
			}
		}
		
		public override void OnError(int errorCode, string message) {
			if (eventTarget != null) eventTarget.FireError(errorCode, message);
		}
		
		public override void OnRequestBytes(byte[] dataPacket) {
			if (eventTarget != null) eventTarget.FireDataPacketIn(dataPacket);
		}

		public override void OnResponseBytes(byte[] dataPacket) {
			if (eventTarget != null) eventTarget.FireDataPacketOut(dataPacket);
		}
		
		public override int ResetTransaction() {
			base.ResetTransaction();
			// Going through the override rather than the base setter applies the 0-or-3 rule to
			// the reset value too.
			SetIndustryType(0);
			return 0;
		}
		
		public override int SetIndustryType(int industryType) {
			// Example: 3 reaches the base setter, while 4 throws code 593 without changing the
			// stored type.
			switch (industryType) {
				case 0:
				case 3: return base.SetIndustryType(industryType);
				default: throw new EngineException(593, "IndustryType not supported by the PTRetail component.");
			}
		}
		
		public ChargeResponseData DuplicateIndicator() {
			ChargeResponseData bc = new ChargeResponseData();
			
			bc.SetResponseDate(this.ResponseDate());
			bc.SetAvsData(this.ResponseAvsData());
			bc.SetBatchTransactionCount(BatchTransactionCount());
			bc.SetResponseType(this.ResponseType());
			bc.SetResponseTime(ResponseTime());
			bc.SetCavvCode(this.ResponseCavvCode());
			bc.SetCvvResponseCode(CvvResponseCode());
			bc.SetBatchDetail(BatchDetail());
			bc.SetBatchHeader(BatchHeader());
			bc.SetCardCode(this.ResponseCardCode());
			bc.SetStatus(this.ResponseStatus());
			bc.SetMessage(ResponseMessage());
			bc.SetAuthorizedAmount(this.AuthorizedAmount());
			bc.SetAuthCode(ResponseAuthCode());
			bc.SetVelocityCode(this.ResponseVelocityCode());
			bc.SetAvsResponseCode(AvsResponseCodeValue());
			bc.SetBalanceAmount1(this.responseBalanceAmount1.S());
			bc.SetBalanceCurrency1(responseBalanceCurrency1.S());
			bc.SetBalanceAmount2(this.responseBalanceAmount2.S());
			bc.SetBalanceCurrency2(this.responseBalanceCurrency2.S());
			return bc;
		}
		
		public Level2Data GetSettlementMode() {
			return Level2Info;
		}
		
		public void SetSettlementMode(Level2Data value) {
			Level2Info = value;
		}
		
		public override int ValidateRequiredFields() {
			// Only TransactionType 4 may go without an amount; for every other type the D result
			// of TransactionAmount must be nonzero or code 593 is thrown.
			if (!(((IEngineAccess) this).D(TransactionAmount()) != 0 || TransactionType() == 4)) throw new EngineException(593, "You must set the TransactionAmount before attempting this transaction.");
			// Settlement mode 1, which the messages call Terminal Capture, rejects transaction
			// types 2, 3 and 4, needs a nonzero SequenceNumber and needs the base duplicate
			// indicator to be 0. The base. prefix is required because this class's
			// DuplicateIndicator returns a ChargeResponseData.
			if (SettlementMode() == 1) {
				if (TransactionType() == 3 || TransactionType() == 2 || TransactionType() == 4) {
					throw new EngineException(593, "Credit, Void, and Capture transactions are not supported in this SettlementMode.");
				}
				if (SequenceNumber() == 0) throw new EngineException(593, "When SettlementMode is set to Terminal Capture, the SequenceNumber property is required. (It cannot be zero).");
				if (base.DuplicateIndicator() != 0) throw new EngineException(593, "Duplicate Checking must be disabled (do not send indicator) when using the Terminal Capture SettlementMode.");
			} else
			if (IndustryType() == 3 || IndustryType() == 4) {
				if (!HasDebitCard()) {
					throw new EngineException(593, "The Hotel and Restuarant IndustryTypes require SettlementMode be set to Terminal Capture for credit card transactions.");
				}
			}
			return base.ValidateRequiredFields();
		}
		
	} // PtRetailSettlement
}

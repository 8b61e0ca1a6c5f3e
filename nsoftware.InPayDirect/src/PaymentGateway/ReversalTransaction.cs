/*
 * Builds and submits a reversal of an earlier transaction using the shared PaymentTransaction
 * writers. Callers set the original amount, card number and retrieval number, plus the approval
 * code when the AllowPartialReversals setting is on. SubmitReversal checks these values and writes
 * the header and card data, then either the reference, terminal, industry and EMV sections or a
 * bare amount, then the trailer, and sends the record. The ResponseReady flag chooses the
 * transaction code, "09" or "46", and the trailer layout, so SubmitReversal, TransactionCode and
 * WriteTrailerFields must agree on it. Accessors such as IndustryType, Gratuity, PostalCode and
 * BatchDateAt read or write the reason, original type and card fields. Errors and packets go to an
 * IPaymentComponent5 owner when there is one.
 */
using System;

namespace PaymentGateway {
	internal sealed class ReversalTransaction : PaymentTransaction {
		private IPaymentComponent5 eventTarget;
		/// <summary>
		/// Range 0-3, enforced by SetReversalReason and set to 0 on reset. IndustryType() returns
		/// it, and WriteTrailerFields writes it as the RR field only when it is nonzero.
		/// </summary>
		private int reversalReason;
		/// <summary>
		/// Range 0-11, enforced by SetOriginalTransactionType. Gratuity() returns it, and
		/// WriteTrailerFields maps it to the TC code when the transaction code is not "09".
		/// </summary>
		private int originalTransactionType;
		
		public ReversalTransaction(object owner, object target) : base(owner, target) {
			try {
				ResetTransaction();
			} catch (EngineException) {
				// Exception eaten
			}
			if (owner is IPaymentComponent5) {
				eventTarget = (IPaymentComponent5) owner;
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

		/// <summary>
		/// Copies the current response values into a new ChargeResponseData; it writes no request
		/// and sends nothing.
		/// </summary>
		public ChargeResponseData BuildRequest() {
			ChargeResponseData r = new ChargeResponseData();

			r.SetResponseDate(this.ResponseDate());
			r.SetAvsData(this.ResponseAvsData());
			r.SetBatchTransactionCount(BatchTransactionCount());
			r.SetResponseType(this.ResponseType());
			r.SetResponseTime(ResponseTime());
			r.SetCavvCode(this.ResponseCavvCode());
			r.SetCvvResponseCode(CvvResponseCode());
			r.SetBatchDetail(BatchDetail());
			r.SetBatchHeader(BatchHeader());
			r.SetCardCode(this.ResponseCardCode());
			r.SetStatus(this.ResponseStatus());
			r.SetMessage(ResponseMessage());
			r.SetAuthorizedAmount(this.AuthorizedAmount());
			r.SetAuthCode(ResponseAuthCode());
			r.SetVelocityCode(this.ResponseVelocityCode());
			r.SetAvsResponseCode(AvsResponseCodeValue());
			r.SetBalanceAmount1(this.responseBalanceAmount1.S());
			r.SetBalanceCurrency1(responseBalanceCurrency1.S());
			r.SetBalanceAmount2(this.responseBalanceAmount2.S());
			r.SetBalanceCurrency2(this.responseBalanceCurrency2.S());
			return r;
		}
		
		/// <summary>
		/// Provides the ReversalReason of the reversal transaction.
		/// </summary>
		public int IndustryType() {
			return this.reversalReason;
		}
		
		/// <summary>
		/// Provides the OriginalTransactionType of the reversal transaction.
		/// </summary>
		public int Gratuity() {
			return originalTransactionType;
		}
		
		public string Amount() {
			return TransactionAmount();
		}
		
		public string PostalCode() {
			// Returns the card's account number; SubmitReversal's card-number check reads it
			// through this method.
			return Card.AccountNumber();
		}
		
		public int GetCardType() {
			return Card.CardType();
		}
		
		public int GetCardSequence() {
			return Card.SequenceNumber();
		}
		
		/// <summary>
		/// Sets the ReversalReason of the reversal transaction.
		/// </summary>
		public int SetReversalReason(int vReversalReason) {
			// Example: 3 is stored, while 4 throws 511 and keeps the previous reason.
			if (!(vReversalReason >= 0 && vReversalReason < 4)) throw new EngineException(511, "Invalid ReversalReason.");
			this.reversalReason = vReversalReason;
			return 0;
		}

		/// <summary>
		/// Sets the OriginalTransactionType of the reversal transaction.
		/// </summary>
		public int SetOriginalTransactionType(int vOriginalTransactionType) {
			if (!(vOriginalTransactionType >= 0 && vOriginalTransactionType < 12)) throw new EngineException(511, "Invalid OriginalTransactionType.");
			originalTransactionType = vOriginalTransactionType;
			return 0;
		}
		
		public int SetFieldValue(string value) {
			return SetTransactionAmount(value);
		}
		
		public int SetCardNumber(string value) {
			return Card.SetAccountNumber(value);
		}
		
		public int SetCardType(int value) {
			return Card.SetCardType(value);
		}
		
		public int BatchDateAt(int value) {
			return Card.SetSequenceNumber(value);
		}
		
		/// <summary>
		/// Resets the internals of the component to an idle state.
		/// </summary>
		/// <returns> 0 if successful, or if failed.</returns>
		public override int ResetTransaction() {
			base.ResetTransaction();
			this.reversalReason = 0;
			originalTransactionType = 0;
			// Settlement mode 1 is reapplied and Card is replaced with a new CardData2 on every
			// reset, so card values from an earlier reversal do not carry over.
			SetSettlementMode(1);
			Card = new CardData2();
			return 0;
		}
		
		protected internal override string ReadSetting(FieldReader setting) {
			if (setting.c("AllowPartialReversals")) {
				if (setting.y()) {
					// The AllowPartialReversals setting lives in the inherited ResponseReady flag,
					// which decides the approval-code check, the record layout and the transaction
					// code.
					if (ResponseReady) return "True"; else return "False";
				} else {
					ResponseReady = setting.I();
					return "";
				}
			} else
			if (setting.c("ApprovalCode")) {
				if (setting.y()) {
					return ApprovalCode();
				} else {
					SetApprovalCode(setting.c());
					return "";
				}
			} else
			if (setting.c("InvoiceNumber")) {
				if (setting.y()) {
					// The InvoiceNumber setting reads and writes the inherited CustomerName value.
					return CustomerName();
				} else {
					SetCustomerName(setting.c());
					return "";
				}
			} else
			{
				return base.ReadSetting(setting);
			}
		}
		
		/// <summary>
		/// Performs the PaymentechBIN2 Reversal request.
		/// </summary>
		/// <returns> 0 if successful, or if failed.</returns>
		public int SubmitReversal() {
			// Both amount checks read through Amount(), which returns TransactionAmount; the
			// literal "0.00" is rejected, and so is an amount whose D result is zero.
			if (!(((IEngineAccess) this).D(this.Amount()) != 0 && CompareText(this.Amount(), "0.00") != 0)) throw new EngineException(593, "You must set the OriginalTransactionAmount with the TransactionAmount sent in the transaction being reversed.");
			if (((IEngineAccess) this).D(RecordNumber()) == 0) throw new EngineException(593, "You must set the POSRetrievalNumber to the retrieval reference number of the transaction being reversed.");
			if (((IEngineAccess) this).D(PostalCode()) == 0) throw new EngineException(593, "You must set the CardNumber property with the number used in the transaction being reversed.");
			// The approval code is required only with ResponseReady, because only that path calls
			// WriteEmvData, which writes it.
			if (ResponseReady && ((IEngineAccess) this).D(ApprovalCode()) == 0) throw new EngineException(593, "You must set the ApprovalCode to the value received in the authorization response of the transaction being reversed.");
			RecordWriter2 textBuilder = new RecordWriter2();
			// Reply fields from an earlier call are cleared first. TransactionType 0 and entry
			// source 4 are forced regardless of what the caller set.
			ClearResponseFields();
			SetTransactionType(0);
			Card.SetEntryDataSource(4);
			
			WriteHeaderRecord(textBuilder);
			
			WriteCardData(textBuilder);
			
			if (ResponseReady) {
				WriteReferenceData(textBuilder);
				WriteTerminalData(textBuilder);
				WriteIndustryData(textBuilder);
				WriteEmvData(textBuilder);
			} else {
				// Without partial reversals, only TransactionAmount is written in place of the
				// four sections, followed by the v(10, 28) step.
				textBuilder.r(TransactionAmount());
				textBuilder.v(10, 28);
			}
			
			WriteTrailerFields(textBuilder);
			
			WriteRecordEnd(textBuilder);
			
			return SendRequest(textBuilder);
		}
		
		/// <summary>
		/// WriteTrailerFields compares this text with "09" to choose its layout, so the two codes
		/// and ResponseReady must stay in step.
		/// </summary>
		public override string TransactionCode() {
			if (ResponseReady) return "09";
			return "46";
		}
		
		public override int WriteEmvData(RecordWriter2 textBuilder) {
			// Debit cards get nothing here. Otherwise the approval code goes in a 6-wide field
			// between two 28 markers.
			if (HasDebitCard()) return 0;
			textBuilder.Z(28);
			textBuilder.k(ApprovalCode(), 6);
			textBuilder.Z(28);
			return 0;
		}
		
		public override int WriteTrailerFields(RecordWriter2 textBuilder) {
			// For code "09", four empty 28 markers stand where the TC field would be.
			if (CompareText(TransactionCode(), "09") == 0) {
				textBuilder.Z(28);
				textBuilder.Z(28);
				textBuilder.Z(28);
				textBuilder.Z(28);
				
			} else {
				textBuilder.r("TC");
				// Types 1-3 and the default use LookupTransactionCode, while 4-11 use fixed codes.
				// Example: Gratuity() 7 writes "TC" then "70", and 0 writes "TC" then
				// LookupTransactionCode(0).
				if (Gratuity() == 1) textBuilder.r(LookupTransactionCode(1)); else
				if (Gratuity() == 2) textBuilder.r(LookupTransactionCode(2)); else
				if (Gratuity() == 3) textBuilder.r(LookupTransactionCode(3)); else
				if (Gratuity() == 4) textBuilder.r("21"); else
				if (Gratuity() == 5) textBuilder.r("22"); else
				if (Gratuity() == 6) textBuilder.r("24"); else
				if (Gratuity() == 7) textBuilder.r("70"); else
				if (Gratuity() == 8) textBuilder.r("71"); else
				if (Gratuity() == 9) textBuilder.r("73"); else
				if (Gratuity() == 10) textBuilder.r("82"); else
				if (Gratuity() == 11) textBuilder.r("83"); else textBuilder.r(LookupTransactionCode(0));
				textBuilder.Z(28);
			}
			
			textBuilder.r("RN");
			// The retrieval number is passed with width 12 and fill ' '.
			textBuilder.N(RecordNumber(), 12, ' ');
			textBuilder.Z(28);
			
			if (IndustryType() != 0) {
				textBuilder.r("RR");
				textBuilder.a(IndustryType());
				textBuilder.Z(28);
			}
			
			// P1 carries the vendor and software IDs and the hardware serial number at width 20;
			// P2 is a fixed run of codes.
			textBuilder.r("P1");
			textBuilder.r(vendorId.S());
			textBuilder.r(softwareId.S());
			textBuilder.N(this.hardwareSerialNumber.S(), 20, ' ');
			textBuilder.Z(28);
			textBuilder.r("P2");
			textBuilder.r("");
			textBuilder.r("2C");
			textBuilder.r("48");
			textBuilder.r("10");
			textBuilder.r("76");
			textBuilder.r("08");
			textBuilder.Z(28);

			// The DP field is added only when DeviceId.v() is positive.
			if (DeviceId.v() > 0) {
				textBuilder.r("DP");
				textBuilder.r(DeviceId.S());
				textBuilder.Z(28);
			}
			
			// EMV tag data closes the trailer in both layouts.
			WriteEmvTagData(textBuilder);
			
			return 0;
		}
		
	} // ReversalTransaction
}

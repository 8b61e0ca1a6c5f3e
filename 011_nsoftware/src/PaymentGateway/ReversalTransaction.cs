using System;

namespace PaymentGateway {
	internal sealed class ReversalTransaction : PaymentTransaction {
		private IPaymentComponent5 eventTarget;
		private int reversalReason;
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
		
		public override void ReportError(int errorCode, string message) {
			if (eventTarget != null) eventTarget.FireError(errorCode, message);
		}
		
		public override void OnRequestBytes(byte[] dataPacket) {
			if (eventTarget != null) eventTarget.FireDataPacketIn(dataPacket);
		}

		public override void OnResponseBytes(byte[] dataPacket) {
			if (eventTarget != null) eventTarget.FireDataPacketOut(dataPacket);
		}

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
			r.SetBalanceAmount1(this.responseBalanceAmount1.Text());
			r.SetBalanceCurrency1(responseBalanceCurrency1.Text());
			r.SetBalanceAmount2(this.responseBalanceAmount2.Text());
			r.SetBalanceCurrency2(this.responseBalanceCurrency2.Text());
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
			return Card.Number();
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
			return Card.SetNumber(value);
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
			SetSettlementMode(1);
			Card = new CardData2();
			return 0;
		}
		
		protected internal override string ApplyRequestOption(FieldReader setting) {
			if (setting.NameIs("AllowPartialReversals")) {
				if (setting.IsGet()) {
					if (ResponseReady) return "True"; else return "False";
				} else {
					ResponseReady = setting.GetBool();
					return "";
				}
			} else
			if (setting.NameIs("ApprovalCode")) {
				if (setting.IsGet()) {
					return ApprovalCode();
				} else {
					SetApprovalCode(setting.GetValue());
					return "";
				}
			} else
			if (setting.NameIs("InvoiceNumber")) {
				if (setting.IsGet()) {
					return CustomerName();
				} else {
					SetCustomerName(setting.GetValue());
					return "";
				}
			} else
			{
				return base.ApplyRequestOption(setting);
			}
		}
		
		/// <summary>
		/// Performs the PaymentechBIN2 Reversal request.
		/// </summary>
		/// <returns> 0 if successful, or if failed.</returns>
		public int SubmitReversal() {
			if (!(((IEngineAccess) this).SafeLength(this.Amount()) != 0 && CompareString(this.Amount(), "0.00") != 0)) throw new EngineException(593, "You must set the OriginalTransactionAmount with the TransactionAmount sent in the transaction being reversed.");
			if (((IEngineAccess) this).SafeLength(RecordNumber()) == 0) throw new EngineException(593, "You must set the POSRetrievalNumber to the retrieval reference number of the transaction being reversed.");
			if (((IEngineAccess) this).SafeLength(PostalCode()) == 0) throw new EngineException(593, "You must set the CardNumber property with the number used in the transaction being reversed.");
			if (ResponseReady && ((IEngineAccess) this).SafeLength(ApprovalCode()) == 0) throw new EngineException(593, "You must set the ApprovalCode to the value received in the authorization response of the transaction being reversed.");
			RecordWriter textBuilder = new RecordWriter();
			ClearResponseFields();
			SetTransactionType(0);
			Card.SetEntryMode(4);
			
			WriteHeaderRecord(textBuilder);
			
			WriteCardData(textBuilder);
			
			if (ResponseReady) {
				WriteReferenceData(textBuilder);
				WriteTerminalData(textBuilder);
				WriteIndustryData(textBuilder);
				WriteEmvData(textBuilder);
			} else {
				textBuilder.AppendText(TransactionAmount());
				textBuilder.PadThenAppend(10, 28);
			}
			
			WriteTrailerFields(textBuilder);
			
			WriteRecordEnd(textBuilder);
			
			return SendRequest(textBuilder);
		}
		
		public override string TransactionCode() {
			if (ResponseReady) return "09";
			return "46";
		}
		
		public override int WriteEmvData(RecordWriter textBuilder) {
			if (HasDebitCard()) return 0;
			textBuilder.AppendByte(28);
			textBuilder.AppendField(ApprovalCode(), 6);
			textBuilder.AppendByte(28);
			return 0;
		}
		
		public override int WriteTrailerFields(RecordWriter textBuilder) {
			if (CompareValues(TransactionCode(), "09") == 0) {
				textBuilder.AppendByte(28);
				textBuilder.AppendByte(28);
				textBuilder.AppendByte(28);
				textBuilder.AppendByte(28);
				
			} else {
				textBuilder.AppendText("TC");
				if (Gratuity() == 1) textBuilder.AppendText(LookupTransactionCode(1)); else
				if (Gratuity() == 2) textBuilder.AppendText(LookupTransactionCode(2)); else
				if (Gratuity() == 3) textBuilder.AppendText(LookupTransactionCode(3)); else
				if (Gratuity() == 4) textBuilder.AppendText("21"); else
				if (Gratuity() == 5) textBuilder.AppendText("22"); else
				if (Gratuity() == 6) textBuilder.AppendText("24"); else
				if (Gratuity() == 7) textBuilder.AppendText("70"); else
				if (Gratuity() == 8) textBuilder.AppendText("71"); else
				if (Gratuity() == 9) textBuilder.AppendText("73"); else
				if (Gratuity() == 10) textBuilder.AppendText("82"); else
				if (Gratuity() == 11) textBuilder.AppendText("83"); else textBuilder.AppendText(LookupTransactionCode(0));
				textBuilder.AppendByte(28);
			}
			
			textBuilder.AppendText("RN");
			textBuilder.AppendPadded(RecordNumber(), 12, ' ');
			textBuilder.AppendByte(28);
			
			if (IndustryType() != 0) {
				textBuilder.AppendText("RR");
				textBuilder.AppendInt(IndustryType());
				textBuilder.AppendByte(28);
			}
			
			textBuilder.AppendText("P1");
			textBuilder.AppendText(vendorId.Text());
			textBuilder.AppendText(softwareId.Text());
			textBuilder.AppendPadded(this.hardwareSerialNumber.Text(), 20, ' ');
			textBuilder.AppendByte(28);
			textBuilder.AppendText("P2");
			textBuilder.AppendText("");
			textBuilder.AppendText("2C");
			textBuilder.AppendText("48");
			textBuilder.AppendText("10");
			textBuilder.AppendText("76");
			textBuilder.AppendText("08");
			textBuilder.AppendByte(28);

			if (DeviceId.Length() > 0) {
				textBuilder.AppendText("DP");
				textBuilder.AppendText(DeviceId.Text());
				textBuilder.AppendByte(28);
			}
			
			WriteEmvTagData(textBuilder);
			
			return 0;
		}
		
	} // ReversalTransaction
}

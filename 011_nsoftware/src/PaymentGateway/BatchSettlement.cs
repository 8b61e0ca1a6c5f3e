using System;
using System.Text;

namespace PaymentGateway {
	internal sealed class BatchSettlement : InquiryRequest {
		private BatchEventSink eventSink;
		private int batchNumber;
		private ObjectList batchRecords = new ObjectList();
		internal TextBuffer recordBuilder = new TextBuffer();
		internal FieldList messages = new FieldList();
		internal FieldList details = new FieldList();
		
		public BatchSettlement(object owner, object target) : base(owner, target) {
			try {
				ResetTransaction();
			} catch (EngineException) {
				// Exception eaten
			}
			if (owner is BatchEventSink) {
				eventSink = (BatchEventSink) owner;
			}
			pendingFlag = true;
		}
		
		public override void ReportError(int errorCode, string message) {
			if (eventSink != null) eventSink.FireError(errorCode, message);
		}
		
		public override void OnRequestBytes(byte[] dataPacket) {
			if (eventSink != null) eventSink.FireDataPacketIn(dataPacket);
		}

		public override void OnResponseBytes(byte[] dataPacket) {
			if (eventSink != null) eventSink.FireDataPacketOut(dataPacket);
		}
		
		public override void RecordMessages(string name, string value, string description, string category, string tag, bool enabled) {
			messages.Append(name);
			this.details.Append(value);
		}
		
		public ObjectList GetBatchRecords() {
			return batchRecords;
		}
		
		private int GetDetailCount() {
			return batchRecords.Count();
		}
		
		private string GetDetailRecord(int index) {
			try {
				return ((BatchRecord) batchRecords.Get(index)).GetAggregate();
			} catch (Exception) {
				return "";
			}
		}
		
		public int SetBatchNumber(int value) {
			if (value < 1 || value > 999) throw new EngineException(511, "BatchNumber must be between 1 and 999, inclusive.");
			batchNumber = value;
			return 0;
		}
		
		public int GetBatchNumber() {
			return batchNumber;
		}
		
		/// <summary>
		/// The total amount of all detail records in the batch.
		/// </summary>
		public string DebitPin() {
			recordBuilder.Clear();
			TextBuffer ap = new TextBuffer();
			long ag = 0L;
			AggregateData af = new AggregateData();
			int ah = 0;
			while (ah < this.GetDetailCount()) {
				af.ParseAggregate(GetDetailRecord(ah));
				ap.Assign(af.GetSettlementAmount());
				int ai = ap.ToInt() * 100;
				ap.TrimTo(ap.IndexOf('.') + 1);
				ai += ap.ToInt();
				if (af.GetTransactionType() == 6) ag -= ai; else ag += ai;
				ah++;
			}
			if (ag < 0 && (ag / 100) == 0) recordBuilder.Assign("-0"); else recordBuilder.AppendLong(ag / 100);
			recordBuilder.AppendChar('.');
			int cents = (int) ag % 100;
			if (cents < 0) cents *= -1;
			if (cents < 10) recordBuilder.AppendChar('0');
			recordBuilder.AppendInt(cents);
			return recordBuilder.Text();
		}

		/// <summary>
		/// Resets the object to an idle state.
		/// </summary>
		/// <returns> 0 if successful, or if failed.</returns>
		public override int ResetTransaction() {
			this.batchNumber = 1;
			recordBuilder.Clear();
			batchRecords.Clear();
			return base.ResetTransaction();
		}

		/// <summary>
		/// Validates that the values of the object are within acceptable parameters in preparation of a batch request.
		/// </summary>
		/// <returns> 0 if successful, or if failed.</returns>
		public override int ValidateRequiredFields() {
			if (((IEngineAccess) this).SafeLength(MerchantNumber()) == 0) throw new EngineException(593, "You must set a MerchantNumber.");
			if (((IEngineAccess) this).SafeLength(TerminalNumber()) == 0) throw new EngineException(593, "You must set a TerminalNumber.");
			if (((IEngineAccess) this).SafeLength(UserId()) == 0) throw new EngineException(593, "You must set a UserId.");
			if (((IEngineAccess) this).SafeLength(Password()) == 0) throw new EngineException(593, "You must set a Password.");
			return 0;
		}
		
		/// <summary>
		/// Close the batch containing all transactions.
		/// </summary>
		/// <returns> 0 if successful, or if failed.</returns>
		public int CloseBatch() {
			return CloseBatch(6);
		}
		
		/// <summary>
		/// Close the batch containing all transactions.
		/// </summary>
		/// <returns> 0 if successful, or if failed.</returns>
		private int CloseBatch(int ah) {
			FieldList wi = new FieldList();
			ClearResponseFields();
			SetTransactionType(ah);
			ValidateRequiredFields();
			string bbd = DebitPin();
			
			AddHeaderRecord(wi, bbd, ah);
			AddHeaderRecord(wi, bbd, 7);
			
			AddDetailRecords(wi);

			AddTrailerRecord(wi);
			
			SetVersion("1.1");
			SetHeaderFlag(true);
			SendRecord(wi.GetElement(0), wi.GetElementLength(0), true);
			for (int wj=1; wj<wi.GetCount(); wj++) {
				SendRecord(wi.GetElement(wj), wi.GetElementLength(wj), false);
			}
			return ParseBatchResponse();
		}

		public int SendRecord(string record, int length, bool first) {
			BuildAuthHeader(false, first);
			if (messages.GetCount() > 0) {
				for (int lp=0; lp<messages.GetCount(); lp++) {
					AddHeader(messages.GetElement(lp), details.GetElement(lp));
				}
			}
			SetRawField(record, length);
			RecordWriter request = new RecordWriter();
			request.LoadText(record);
			if (FriendlyEvents) EscapeRequestBytes(request); else ProcessResponse(request.GetBytes(), request.GetCount());
			
			lock (syncRoot) {
				try {
					((IProxyHost) this).Post(ServiceUrl());
				} catch (EngineException e) {
					if (DecodedResponse().Length > 0) {
						throw new EngineException(e.GetError(), e.GetMessage() + " - " + DecodedResponse() + "\n\nResponse Headers:\n" + GetResponseHeaders());
					} else {
						throw new EngineException((Exception) e);
					}
				} finally {
					responsePayload.LoadText(DecodedResponse());
					if (FriendlyEvents) EscapeResponseBytes(responsePayload.GetBytes(), responsePayload.GetCount()); else ProcessRequest(responsePayload.GetBytes(), responsePayload.GetCount());
				}
			}
			return CheckBatchResponse(first);
		}
		
		private int AddHeaderRecord(FieldList wk, string gq, int ah) {
			TransactionTypeCode = ah;
			SetSettlementMode(1);
			RecordWriter bbe = new RecordWriter();
			WriteHeaderRecord(bbe);
			bbe.AppendNumber(GetBatchNumber(), 6, '0');
			bbe.AppendText("000");
			bbe.AppendChar('0');
			bbe.AppendNumber(GetDetailCount(), 6, '0');
			bbe.AppendText(gq);
			bbe.AppendByte(28);
			bbe.AppendFixed(SystemInformation(), 23, ' ');
			bbe.AppendByte(28);
			bbe.AppendText("00000000");
			WriteRecordEnd(bbe);
			return wk.AddElement(bbe.GetText(), bbe.GetCount());
		}
		
		private int AddDetailRecords(FieldList wk) {
			int wl = 0;
			RecordWriter bbe = new RecordWriter();
			AggregateData aggregate = new AggregateData();
			for (int index = 0; index < GetDetailCount(); index++) {
				string record = GetDetailRecord(index);
				if (record == null) throw new EngineException(593, "The detail record aggregate at index " + index + " is null.");
				if (((IEngineAccess) this).SafeLength(record) == 0) {
					TextBuffer message = new TextBuffer();
					message.Assign("The detail record aggregate at index ");
					message.AppendInt(index);
					message.Append(" is empty.");
					throw new EngineException(593, message.Text());
				}
				bbe.Clear();
				aggregate.ParseAggregate(record);
				aggregate.BuildRecord(bbe);
				wk.AddElement(bbe.GetText(), bbe.GetCount());
			}
			return wl;
		}
		
		private int AddTrailerRecord(FieldList wk) {
			RecordWriter bbe = new RecordWriter();
			bbe.AppendByte(2);
			bbe.AppendText("000");
			bbe.AppendText("000");
			bbe.AppendChar('F');
			bbe.AppendText("00000000");
			bbe.AppendText("55");
			bbe.AppendByte(3);
			return wk.AddElement(bbe.GetText(), bbe.GetCount());
		}
		
		internal int CheckBatchResponse(bool multipleReferences) {
			if (responsePayload.ByteAt(0) == 6) return 0; // Success
		
			ReadResponseFields(responsePayload);

			TextBuffer errMsg = new TextBuffer();
			
			errMsg.Assign("Error received from Paymentech server: [");
			errMsg.Append(responseDate.Text());
			errMsg.Append("] ");
			errMsg.Append(responseMessage.Text());
			errMsg.Append(".");

			if (responseStatus.Matches("E")) {
				throw new EngineException(601, errMsg.Text());
			}
			if (responseStatus.Matches("A")) {
				if (responseDate.IsEqual("000")) {
					if (multipleReferences) {
						throw new EngineException(602, "You already submitted this batch settlement. The information relevant to the previously settled batch has been returned in the Response.");
					} else {
						return 0;
					}
				} else
				if (responseDate.IsEqual("901")) {
					if (multipleReferences && (responseMessage.IsEqual("DUP BATCH NUM") || responseMessage.IsEqual("DUPLICATE BATCH ERROR"))) {
						throw new EngineException(602, "You already submitted this batch settlement. The information relevant to the previously settled batch has been returned in the Response.");
					}
				}
			} else {
				throw new EngineException(601, "Unrecognized authorization response code.");
			}

			return 0;
		}
		
	} // BatchSettlement
}

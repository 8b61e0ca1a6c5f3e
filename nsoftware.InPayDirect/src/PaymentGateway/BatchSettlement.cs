/*
 * Closes a settlement batch by turning its queued detail records into fixed-format records and
 * posting each one in turn. CloseBatch checks the credentials, totals the detail amounts with
 * DebitPin, and builds a list holding two header records, one record per detail aggregate and a
 * trailer. SendRecord posts each list entry separately, adding any header pairs queued by
 * RecordMessages, and CheckBatchResponse turns the reply into success or an EngineException.
 * ResetTransaction empties the detail list and sets the batch number back to 1.
 */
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
			// Events are forwarded only when the owner implements BatchEventSink; otherwise every
			// forward below is skipped.
			if (owner is BatchEventSink) {
				eventSink = (BatchEventSink) owner;
			}
			pendingFlag = true;
		}
		
		public override void OnError(int errorCode, string message) {
			if (eventSink != null) eventSink.FireError(errorCode, message);
		}
		
		public override void OnRequestBytes(byte[] dataPacket) {
			if (eventSink != null) eventSink.FireDataPacketIn(dataPacket);
		}

		public override void OnResponseBytes(byte[] dataPacket) {
			if (eventSink != null) eventSink.FireDataPacketOut(dataPacket);
		}
		
		/// <summary>
		/// Only name and value are kept, in two parallel lists whose indexes stay aligned;
		/// SendRecord adds them as header pairs on every record it posts.
		/// </summary>
		public override void RecordMessages(string name, string value, string description, string category, string tag, bool enabled) {
			messages.l(name);
			this.details.l(value);
		}
		
		public ObjectList GetBatchRecords() {
			return batchRecords;
		}
		
		private int GetDetailCount() {
			return batchRecords.l();
		}
		
		private string GetDetailRecord(int index) {
			// Any failure, such as a bad index or an element that is not a DetailRecord, yields
			// "", which AddDetailRecords then rejects as an empty aggregate.
			try {
				return ((DetailRecord) batchRecords.Get(index)).GetDetailAggregate();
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
			recordBuilder.q();
			TextBuffer ap = new TextBuffer();
			long ag = 0L;
			AggregateData af = new AggregateData();
			int ah = 0;
			// Each settlement amount is turned into cents: the part before '.' is scaled by 100
			// and the text after '.' is added, so "12.34" counts as 1234. Detail type 6 subtracts
			// and every other type adds.
			while (ah < this.GetDetailCount()) {
				af.ParseAggregate(GetDetailRecord(ah));
				ap.g(af.GetSettlementAmount());
				int ai = ap.h() * 100;
				ap.tU(ap.b('.') < 0 ? ap.v() : ap.b('.') + 1);
				ai += ap.h();
				if (af.GetTransactionType() == 6) ag -= ai; else ag += ai;
				ah++;
			}
			// A negative total under one unit has a whole part of 0 and would lose its sign, so
			// "-0" is written directly; for example, -45 cents gives "-0.45" and -1234 gives
			// "-12.34".
			if (ag < 0 && (ag / 100) == 0) recordBuilder.g("-0"); else recordBuilder.p(ag / 100);
			recordBuilder.D('.');
			int cents = (int) ag % 100;
			if (cents < 0) cents *= -1;
			if (cents < 10) recordBuilder.D('0');
			recordBuilder.y(cents);
			return recordBuilder.S();
		}

		/// <summary>
		/// Resets the object to an idle state.
		/// </summary>
		/// <returns> 0 if successful, or if failed.</returns>
		public override int ResetTransaction() {
			this.batchNumber = 1;
			recordBuilder.q();
			batchRecords.Clear();
			return base.ResetTransaction();
		}

		/// <summary>
		/// Validates that the values of the object are within acceptable parameters in preparation of a batch request.
		/// </summary>
		/// <returns> 0 if successful, or if failed.</returns>
		public override int ValidateRequiredFields() {
			if (((IEngineAccess) this).D(MerchantNumber()) == 0) throw new EngineException(593, "You must set a MerchantNumber.");
			if (((IEngineAccess) this).D(TerminalNumber()) == 0) throw new EngineException(593, "You must set a TerminalNumber.");
			if (((IEngineAccess) this).D(UserId()) == 0) throw new EngineException(593, "You must set a UserId.");
			if (((IEngineAccess) this).D(Password()) == 0) throw new EngineException(593, "You must set a Password.");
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
			// The list is ordered header (type ah), header (type 7), details, trailer, and index 0
			// is the only entry sent with first set to true.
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
			// Each record is a separate post, so a failure part way through throws and leaves the
			// later records unsent.
			SendRecord(wi.k(0), wi.GetElementLength(0), true);
			for (int wj=1; wj<wi.r(); wj++) {
				SendRecord(wi.k(wj), wi.GetElementLength(wj), false);
			}
			return ParseBatchResponse();
		}

		public int SendRecord(string record, int length, bool first) {
			BuildAuthHeader(false, first);
			if (messages.r() > 0) {
				for (int lp=0; lp<messages.r(); lp++) {
					AddHeader(messages.k(lp), details.k(lp));
				}
			}
			SetRawField(record, length);
			RecordWriter2 request = new RecordWriter2();
			request.h(record);
			if (FriendlyEvents) EscapeRequestBytes(request); else ProcessResponse(request.h(), request.J());
			
			// The finally block stores and reports the decoded reply even when Post throws. When
			// the reply has a body, that body and the response headers are added to the error
			// text.
			lock (syncRoot) {
				try {
					((IProxyHost) this).Post(ServiceUrl());
				} catch (EngineException e) {
					if (DecodedResponse().Length > 0) {
						throw new EngineException(e.GetCode(), e.GetDescription() + " - " + DecodedResponse() + "\n\nResponse Headers:\n" + GetResponseHeaders());
					} else {
						throw new EngineException((Exception) e);
					}
				} finally {
					responsePayload.h(DecodedResponse());
					if (FriendlyEvents) EscapeResponseBytes(responsePayload.h(), responsePayload.J()); else ProcessRequest(responsePayload.h(), responsePayload.J());
				}
			}
			return CheckBatchResponse(first);
		}
		
		private int AddHeaderRecord(FieldList wk, string gq, int ah) {
			// These values are set before the header is written, and after CloseBatch the
			// transaction type is left at 7 from the second header.
			TransactionTypeCode = ah;
			SetSettlementMode(1);
			RecordWriter2 bbe = new RecordWriter2();
			WriteHeaderRecord(bbe);
			// Numbers are padded on the left to six characters with '0', so batch 7 becomes
			// "000007".
			bbe.b(GetBatchNumber(), 6, '0');
			bbe.r("000");
			bbe.f('0');
			bbe.b(GetDetailCount(), 6, '0');
			bbe.r(gq);
			bbe.Z(28);
			bbe.N(SystemInformation(), 23, ' ');
			bbe.Z(28);
			bbe.r("00000000");
			WriteRecordEnd(bbe);
			return wk.h(bbe.c(), bbe.J());
		}
		
		private int AddDetailRecords(FieldList wk) {
			int wl = 0;
			RecordWriter2 bbe = new RecordWriter2();
			AggregateData aggregate = new AggregateData();
			for (int index = 0; index < GetDetailCount(); index++) {
				string record = GetDetailRecord(index);
				if (record == null) throw new EngineException(593, "The detail record aggregate at index " + index + " is null.");
				// A null or empty aggregate stops the whole batch with error 593 before anything
				// is posted.
				if (((IEngineAccess) this).D(record) == 0) {
					TextBuffer message = new TextBuffer();
					message.g("The detail record aggregate at index ");
					message.y(index);
					message.f(" is empty.");
					throw new EngineException(593, message.S());
				}
				// The same writer is reused for every detail record and is reset before each one
				// is written.
				bbe.y();
				aggregate.ParseAggregate(record);
				aggregate.BuildRecord(bbe);
				wk.h(bbe.c(), bbe.J());
			}
			return wl;
		}
		
		private int AddTrailerRecord(FieldList wk) {
			RecordWriter2 bbe = new RecordWriter2();
			bbe.Z(2);
			bbe.r("000");
			bbe.r("000");
			bbe.f('F');
			bbe.r("00000000");
			bbe.r("55");
			bbe.Z(3);
			return wk.h(bbe.c(), bbe.J());
		}
		
		internal int CheckBatchResponse(bool multipleReferences) {
			// A reply whose first value is 6 counts as success without its fields being read.
			if (responsePayload.Vf(0) == 6) return 0; // Success
		
			ReadResponseFields(responsePayload);

			TextBuffer errMsg = new TextBuffer();
			
			errMsg.g("Error received from Paymentech server: [");
			errMsg.f(responseDate.S());
			errMsg.f("] ");
			errMsg.f(responseMessage.S());
			errMsg.f(".");

			if (responseStatus.c("E")) {
				throw new EngineException(601, errMsg.S());
			}
			// multipleReferences is true only for the first record. With code "000", a second
			// submit of the same batch raises 602 on that first record and passes on the later
			// records. With code "901", 602 is raised only for the two duplicate-batch messages,
			// and any other "901" reply is treated as success.
			if (responseStatus.c("A")) {
				if (responseDate.c("000")) {
					if (multipleReferences) {
						throw new EngineException(602, "You already submitted this batch settlement. The information relevant to the previously settled batch has been returned in the Response.");
					} else {
						return 0;
					}
				} else
				if (responseDate.c("901")) {
					if (multipleReferences && (responseMessage.c("DUP BATCH NUM") || responseMessage.c("DUPLICATE BATCH ERROR"))) {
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

/*
 * Builds, transmits and checks a settlement batch: a header, a parameter record, the records of
 * every detail (with an extra E record where a detail brings a new TsysEtb value) and a trailer
 * carrying counts and totals. SettleBatch drives the sequence. It validates, then builds the
 * records in order while detail amounts accumulate into running totals, then sends them one by one
 * under a lock and parses the host reply. Interrupted marks a settlement in progress and is
 * rechecked while waiting on each record. RB and QD replies become EngineException 527, and the
 * parsed rejection fields stay readable until ClearResponse or Reset.
 */
using System;
using System.Threading;

namespace PaymentGateway {
internal sealed class SettlementClient: PaymentGateway.GatewayClient {
private ClientEvents clientEvents;
/// <summary>
/// Detail entries, cast to DetailRecord when read; a failed lookup or cast yields an empty string
/// in GetDetailXml and GetDetailLevel3 rather than an exception.
/// </summary>
internal ObjectList details = new PaymentGateway.ObjectList();
/// <summary>
/// Running record count: BuildHeader sets it to 1 and every later record adds to it, so the trailer
/// reports a total that includes itself.
/// </summary>
private int recordCount;
/// <summary>
/// Running totals restarted by BuildHeader and accumulated by AddDetail; netDeposit is signed while
/// the batch is built and made positive by BuildTrailer.
/// </summary>
private long hashingTotal;
private long netDeposit;
private long cashBackTotal;
/// <summary>
/// Batch number written as three digits in both header and trailer; SetPort limits it to 0..999.
/// </summary>
private int batchNumber;
/// <summary>
/// Values parsed from the host reply; failedDetailIndex stays -1 unless a rejection is traced back
/// to a detail record.
/// </summary>
private int responseRecordCount;
private int responseBatchNumber;
private int failedDetailIndex;
/// <summary>
/// In this class it is only stored and reported through ReadSetting.
/// </summary>
private bool preParseAggregate;
/// <summary>
/// When true, records after the parameter record are packed into blocks through combinedRecord, and
/// the header's blocking indicator becomes '2'.
/// </summary>
private bool combineRecords;
private TextBuffer merchantBankId = new TextBuffer();
private TextBuffer agentBankNumber = new TextBuffer();
private TextBuffer transmissionDate = new TextBuffer();
private TextBuffer terminalId = new TextBuffer();
private TextBuffer locationNumber = new TextBuffer();
private TextBuffer merchantCode = new TextBuffer();
private RecordWriter2 hashingTotalText = new RecordWriter2();
private RecordWriter2 netDepositText = new RecordWriter2();
private RecordWriter2 cashBackText = new RecordWriter2();
private TextBuffer merchantCity = new TextBuffer();
private TextBuffer responseDate = new TextBuffer();
private TextBuffer responseCode = new TextBuffer();
private TextBuffer settlementDate = new TextBuffer();
private TextBuffer errorType = new TextBuffer();
private TextBuffer errorRecordNumber = new TextBuffer();
private TextBuffer errorDataSource = new TextBuffer();
private TextBuffer errorFieldIndex = new TextBuffer();
private TextBuffer errorData = new TextBuffer();
/// <summary>
/// TsysEtb value of the previous detail, so that consecutive details with the same value produce a
/// single E record; only Reset clears it.
/// </summary>
private TextBuffer lastEtb = new TextBuffer();
/// <summary>
/// Block under construction while combineRecords is on; it is flushed into the record list when the
/// next record would not fit or when the trailer arrives.
/// </summary>
private RecordWriter2 combinedRecord = new RecordWriter2();

/// <summary>
/// Event forwarding is enabled only when the parent implements ClientEvents; an EngineException
/// from the initial Reset is ignored, so construction always completes.
/// </summary>
public SettlementClient(Object parent, Object gbs) : base(parent, gbs) {

	if (parent is ClientEvents) this.clientEvents = ((ClientEvents) parent);
	try {

		Reset();
	}
	catch (EngineException) {
	}
}

/// <summary>
/// Snapshot of the rejection fields parsed from an RB reply, including the index of the failing
/// detail (-1 when none was found).
/// </summary>
public BatchErrorData GetTerminalInfo() {
	return new PaymentGateway.BatchErrorData(GetCardNumber(), GetErrorFieldIndex(), GetCardType(), GetAccountDataSource(), GetDetailCountValue(), GetFailedDetailIndex());
}

/// <summary>
/// Totals are formatted at call time, so the snapshot reflects the last batch built, with the net
/// deposit already made positive by the trailer.
/// </summary>
public BatchInfoData GetBatchInfo() {
	return new PaymentGateway.BatchInfoData(FormatCashBack(), FormatHashingTotal(), FormatNetDeposit(), GetRecordCount());
}

/// <summary>
/// Snapshot of the reply fields from the last settlement attempt; ClearResponse empties them at the
/// start of each attempt.
/// </summary>
public PaymentGateway.ISettleResponseNative GetMerchantInfo2() {
	return new PaymentGateway.ISettleResponseNative(GetCardHolderId(), GetTransmissionDate(), GetBatchRecordCount(), GetSettlementDate(), GetMerchantCity(), GetExpectedRecordCount());
}

public ObjectList GetDetails() {
	return details;
}

private int DetailCount() {
	return details.l();
}

private int SetDetailCount(int count) {
	details.SetCount(count);
	return 0;
}

/// <summary>
/// Any failure, including a wrong type stored at the index, yields an empty string instead of an
/// exception.
/// </summary>
private String GetDetailXml(int index) {
	try {
		return ((PaymentGateway.DetailRecord) details.Get(index)).GetDetailAggregate();
	}
	catch (System.Exception) {
		return "";
	}
}

private String GetDetailLevel3(int index) {
	try {
		return ((PaymentGateway.DetailRecord) details.Get(index)).GetAddendumAggregate();
	}
	catch (System.Exception) {
		return "";
	}
}

public int SetMerchantBankId(String value) {
	return SetField(merchantBankId, value, 6);
}

public int SetKeyBlock(String value) {
	return SetField(agentBankNumber, value, 6);
}

public int SetTerminalId(String value) {
	return SetField(terminalId, value, 11);
}

/// <summary>
/// Sets batchNumber, which the header and trailer write as three digits; a value outside 0..999
/// raises 503 and leaves the old value in place.
/// </summary>
public int SetPort(int value) {
	if (value < 0 || value > 999) throw new PaymentGateway.EngineException(503, "Out of range (must be between 1 and 999).");
	batchNumber = value;
	return 0;
}

public int SetLocationNumber(String value) {
	return SetField(locationNumber, value, 5);
}

public int SetMerchantCode(String value) {
	return SetField(merchantCode, value, 8);
}

/// <summary>
/// Whatever processor is chosen, the base port is then forced to 22342, overwriting any port set
/// earlier.
/// </summary>
protected internal override int SetProcessor(int processor) {
	base.SetProcessor(processor);
	base.SetPort(22342);
	return 0;
}

public String GetMerchantBankId2() {
	return this.merchantBankId.S();
}

public String GetAgentBankNumber() {
	return this.agentBankNumber.S();
}

public int GetBatchNumber() {
	return this.batchNumber;
}

public String GetTerminalId() {
	return this.terminalId.S();
}

public String GetLocationNumber() {
	return this.locationNumber.S();
}

public String GetMerchantCode() {
	return this.merchantCode.S();
}

public int GetRecordCount() {
	return this.recordCount;
}

/// <summary>
/// An EngineException from the formatter is swallowed, so the caller gets whatever text the writer
/// holds instead of an error; BuildTrailer places the result in a 16-character field.
/// </summary>
public String FormatHashingTotal() {
	hashingTotalText.y();
	try {
		Formatter.L(hashingTotalText, hashingTotal, 16, '0', 2);
	}
	catch (PaymentGateway.EngineException) {
	}
	return hashingTotalText.c();
}

public String FormatNetDeposit() {
	netDepositText.y();
	try {
		Formatter.L(netDepositText, netDeposit, 16, '0', 2);
	}
	catch (PaymentGateway.EngineException) {
	}
	return netDepositText.c();
}

public String FormatCashBack() {
	cashBackText.y();
	try {
		Formatter.s(cashBackText, cashBackTotal, 16);
	}
	catch (PaymentGateway.EngineException) {
	}
	return cashBackText.c();
}

/// <summary>
/// Holds the two-character reply code, which is GB, RB or QD once a reply has passed
/// OnTransactionComplete.
/// </summary>
public String GetCardHolderId() {
	return responseCode.S();
}

/// <summary>
/// The 16 characters taken from reply offset 19 by ParseResponse.
/// </summary>
public String GetTransmissionDate() {
	return responseDate.S();
}

public int GetBatchRecordCount() {
	return responseBatchNumber;
}

public int GetExpectedRecordCount() {
	return responseRecordCount;
}

public String GetSettlementDate() {
	return settlementDate.S();
}

/// <summary>
/// Error data from an RB reply: at most 32 characters starting at reply offset 50.
/// </summary>
public String GetCardNumber() {
	return errorData.S();
}

/// <summary>
/// Two-digit field index from reply offset 48; ThrowBatchError uses it to pick the field name for
/// its message.
/// </summary>
public int GetErrorFieldIndex() {
	return errorFieldIndex.h();
}

public int GetFailedDetailIndex() {
	return failedDetailIndex;
}

public String GetAccountDataSource() {
	return errorDataSource.S();
}

/// <summary>
/// Four-digit number of the rejected record from offset 43: 1 is the header, 2 the parameter
/// record, and a value equal to recordCount the trailer.
/// </summary>
public int GetDetailCountValue() {
	return errorRecordNumber.h();
}

public String GetCardType() {
	return errorType.S();
}

public String GetMerchantCity() {
	return merchantCity.S();
}

/// <summary>
/// Restores the defaults in place: merchant identifiers get digit strings matching their field
/// widths, batch number 0, device code "Q", industry type 4, totals zero and no settlement in
/// progress. ClearResponse runs last, so reply data from earlier attempts is gone as well.
/// </summary>
public override void Reset() {
	base.Reset();
	SetTimeout(30);
	SetMerchantBankId("000000");
	SetKeyBlock("000000");
	SetPort(0);
	SetLocationNumber("00001");
	SetMerchantCode("00000001");
	SetDetailCount(0);
	SetDeviceCode("Q");
	SetIndustryType(4);
	recordCount = 0;
	this.hashingTotal = 0L;
	netDeposit = 0L;
	cashBackTotal = 0L;
	hashingTotalText.y();
	netDepositText.y();
	combinedRecord.y();
	this.combineRecords = false;
	// Interrupted false means idle, so a later SettleBatch is not rejected as busy.
	Interrupted = false;
	preParseAggregate = true;
	failedDetailIndex = -1;
	lastEtb.q();
	ClearResponse();
}

/// <summary>
/// Each fixed record is built into its own writer and then goes through AppendRecord, so record
/// combining applies to it as well.
/// </summary>
private int AddHeader(PaymentGateway.FieldList records) {
	RecordWriter2 record = new RecordWriter2();
	BuildHeader(record);
	return AppendRecord(record.c(), records);
}

private int AddParameters(PaymentGateway.FieldList records) {
	RecordWriter2 record = new RecordWriter2();
	BuildParameters(record);
	return AppendRecord(record.c(), records);
}

private int AddTrailer(PaymentGateway.FieldList records) {
	RecordWriter2 record = new RecordWriter2();
	BuildTrailer(record);
	return AppendRecord(record.c(), records);
}

/// <summary>
/// Validation runs before the busy check, so an invalid batch reports its validation error even
/// while another settlement is running. The returned value is always 0; failures surface only as
/// exceptions.
/// </summary>
public int SettleBatch() {
	int result = 0;
	FieldList records = new FieldList();
	ValidateBatch();
	// Interrupted doubles as the in-progress flag: it is true while a settlement runs, and
	// clearing it from elsewhere makes SendRecord abort with 301.
	bool busy = Interrupted == true;
	if (busy) throw new EngineException(143, "Busy performing current action.");
	Interrupted = true;
	ClearResponse();
	try {
		AddHeader(records);
		AddParameters(records);
		// Details are added in index order after the header and parameter records. AddDetail feeds
		// the running totals and recordCount that the trailer writes, so the trailer has to be
		// built last.
		for (int index = 0; index < DetailCount(); index++) AddDetail(index, records);
		AddTrailer(records);
		object syncRoot;
		// Transmission and parsing share the lock object pk, so only one exchange runs at a time;
		// the lock is released even when parsing throws a rejection.
		System.Threading.Monitor.Enter(syncRoot = pk);
		try {
			TransmitRecords(records);
			ParseResponse();
		}
		finally {
			System.Threading.Monitor.Exit(syncRoot);
		}
	}
	finally {
		// Cleared on every outcome, including rejected batches, so the client can settle again
		// afterwards.
		Interrupted = false;
	}
	return result;
}

/// <summary>
/// Checks run in this order: merchant info, then at least one detail (606), then two further checks
/// for industry types 4, 5 and 6 that each raise 593. Other industry types skip the last two
/// checks.
/// </summary>
public int ValidateBatch() {
	ValidateMerchantInfo();
	bool check = DetailCount() == 0;
	if (check) throw new EngineException(606, "No detail records to settle.");
	check = GetIndustryType() != 5 && GetIndustryType() != 6 && GetIndustryType() != 4;
	if (!check) {
		check = GetProcessor() != 0 || terminalId.v() != 0;
		if (!check) throw new EngineException(593, "You must set MerchantLocalPhone for this IndustryType.");
		check = D(GetMerchantRegion()) != 0;
		if (!check) throw new EngineException(593, "You must set MerchantServicePhone for this IndustryType.");
	}
	return 0;
}

/// <summary>
/// Sends all records but the last with SendRecord, alternating terminator bytes 6 and 135 by index,
/// and sends the last one through SendAndAwait with byte 3. Example: with 5 records, indices 0 to 3
/// wait for 6, 135, 6 and 135, and index 4 goes last. With a single record the loop is skipped and
/// index 0 is the final send.
/// </summary>
private int TransmitRecords(PaymentGateway.FieldList records) {
	RecordWriter2 record = new RecordWriter2();
	OutBuffer.y();
	Fi(1000);
	f(GetHostName(), GetPort());
	FU(true);
	WaitForResponse(5);
	int index;
	for (index = 0; index < records.r() - 1; index++) {
		InBuffer.y();
		record.E(records.k(index), records.h(index));
		bool even = index % 2 == 0;
		if (even) SendRecord(record, 6); else SendRecord(record, 135);
	}
	record.E(records.k(index), records.h(index));
	SendAndAwait(record, 3);
	return AcknowledgeResponse();
}

/// <summary>
/// Sends one record, then loops until the given terminator byte shows up in InBuffer. A pass fails
/// with 595 when Ur() reports false, with 301 on a timeout or when Interrupted has been cleared,
/// and with 594 when byte 3 arrives first. In the 594 case the reply is still acknowledged and
/// parsed, so an RB or QD reply raises its own 527 before 594 is reached.
/// </summary>
public int SendRecord(RecordWriter2 record, byte terminator) {
	SendBuffer(record);
	while (InBuffer.Kf(terminator) == -1) {
		bool check = Ur();
		if (!check) throw new EngineException(595, "Bad MerchantBankId (BIN) or Host Disconnect.");
		try {
			((ITimeoutSettings) this).Ua();
		}
		catch (EngineException) {
			Fq(false);
			Fs(false);
			FC(false);
			Fq(false);
			Fs(false);
			throw new EngineException(301, "Timeout.");
		}
		check = Interrupted == false;
		if (check) throw new EngineException(301, "Interrupted.");
		check = InBuffer.Kf(3) != -1;
		if (check) {
			RaiseError(594, "Response received before transmission completed.");
			AcknowledgeResponse();
			ParseResponse();
			throw new EngineException(594, "Response received before transmission completed.");
		}
	}
	return 0;
}

/// <summary>
/// Valid indices run from 0 to DetailCount() - 1; any other value raises 432.
/// </summary>
public int ValidateIndex(int index) {
	if (index < 0 || index >= DetailCount()) throw new EngineException(432, "Invalid index.");
	return 0;
}

/// <summary>
/// Resets every reply-derived field, so the getters never show data from a previous attempt;
/// failedDetailIndex returns to -1.
/// </summary>
private int ClearResponse() {
	OutBuffer.y();
	responseRecordCount = 0;
	responseDate.q();
	responseCode.q();
	responseBatchNumber = 0;
	settlementDate.q();
	errorType.q();
	errorDataSource.q();
	errorData.q();
	errorRecordNumber.q();
	errorFieldIndex.q();
	merchantCity.q();
	failedDetailIndex = -1;
	return 0;
}

/// <summary>
/// Starts a new batch: recordCount becomes 1 for the header and the three totals restart at zero,
/// which is why the header must be built before any detail.
/// </summary>
private int BuildHeader(RecordWriter2 output) {
	RecordWriter2 record = new RecordWriter2();
	recordCount = 1;
	hashingTotal = 0L;
	netDeposit = 0L;
	cashBackTotal = 0L;
	byte[] date = new byte[5];
	// The transmission date is local month and day as four ASCII digits followed by a zero byte;
	// for example, 7 March gives '0','3','0','7'. The header and the trailer both write four
	// characters of it.
	System.DateTime now = System.DateTime.Now;
	int month = now.Month;
	int day = now.Day;
	date[0] = (byte) (48 + month / 10);
	date[1] = (byte) (48 + month % 10);
	date[2] = (byte) (48 + day / 10);
	date[3] = (byte) (48 + day % 10);
	date[4] = 0;
	transmissionDate.a(date);
	Formatter.E(record, 2);
	Formatter.B(record, "K");
	Formatter.B(record, "1");
	Formatter.B(record, ".");
	Formatter.B(record, "Z");
	bool check = GetIndustryType() != 5 && GetIndustryType() != 6 && (GetIndustryType() != 4 || GetProcessor() != 0);
	if (!check) {
		check = D(GetGenKey()) <= 0;
		if (!check) {
			record.r("");
		}
		else {
			record.r("");
		}
	}
	else {
		check = D(GetGenKey()) <= 0;
		if (!check) {
			record.r("");
		}
		else {
			record.r("");
		}
	}
	Formatter.a(record, GetMerchantBankId(), 6);
	Formatter.a(record, GetMerchantBankId2(), 6);
	Formatter.a(record, GetAgentBankNumber(), 6);
	Formatter.a(record, GetMerchantNumber(), 12);
	Formatter.a(record, GetStoreNumber(), 4);
	Formatter.a(record, GetTerminalNumber(), 4);
	Formatter.Y(record, GetDeviceCode(), 1);
	Formatter.Y(record, GetIndustryFields(), 1);
	Formatter.a(record, GetCurrencyCode(), 3);
	Formatter.a(record, this.GetMerchantLanguage(), 2);
	Formatter.a(record, GetMerchantGroup(), 3);
	Formatter.a(record, transmissionDate, 4);
	Formatter.O(record, GetBatchNumber(), 3);
	// Blocking indicator: '2' when records are combined into blocks, otherwise '0'.
	Formatter.B(record, combineRecords == true ? "2" : "0");
	// Encryption fields are added only for processor 1 with a positive encryption mode.
	check = GetProcessor() == 1 && GetEncryptionMode() > 0;
	if (check) {
		Formatter.Y(record, "v", 1);
		Formatter.L(record, GetEncryptionMode(), 2, '0', 2);
		Formatter.B(record, GetKeyBlock());
		Formatter.E(record, 28);
	}
	// Because && binds tighter than ||, this holds for industry types 5 and 6 with any processor
	// and for type 4 only with processor 0; in those cases the terminal id and merchant region are
	// written 11 characters wide.
	check = GetIndustryType() == 5 || GetIndustryType() == 6 || GetIndustryType() == 4 && GetProcessor() == 0;
	if (check) {
		Formatter.Y(record, GetTerminalId(), 11);
		Formatter.Y(record, GetMerchantRegion(), 11);
	}
	check = D(GetGenKey()) <= 0;
	if (!check) {
		Formatter.B(record, GetGenKey());
	}
	Formatter.Y(record, GetDeveloperId(), 6);
	Formatter.Y(record, GetDeveloperVersion(), 4);
	Formatter.E(record, 23);
	Formatter.g(record);
	return output.E(record.c(), record.J());
}

/// <summary>
/// Adds 1 to recordCount, making the parameter record number 2, which matches the numbering
/// ThrowBatchError relies on.
/// </summary>
private int BuildParameters(RecordWriter2 output) {
	RecordWriter2 record = new RecordWriter2();
	recordCount ++;
	Formatter.E(record, 2);
	Formatter.B(record, "K");
	Formatter.B(record, "1");
	Formatter.B(record, ".");
	Formatter.B(record, "Z");
	Formatter.B(record, "P@@@@");
	Formatter.a(record, GetCountryCode(), 3);
	Formatter.Y(record, GetMerchantTag(), 9);
	Formatter.a(record, GetMerchantCategoryCode(), 4);
	Formatter.Y(record, GetMerchantSiteId(), 25);
	// Industry type 4 sends the merchant region in the 13-character slot that other types fill
	// with the merchant name.
	if (GetIndustryType() == 4) Formatter.Y(record, GetMerchantRegion(), 13); else Formatter.Y(record, GetMerchantName(), 13);
	Formatter.Y(record, GetMerchantChannel(), 2);
	Formatter.a(record, GetLocationNumber(), 5);
	Formatter.a(record, GetMerchantCode(), 8);
	Formatter.E(record, 23);
	Formatter.g(record);
	return output.h(record.c(), record.J());
}

/// <summary>
/// Passes each record of one detail through AppendRecord, so combining applies record by record;
/// the result is always 0.
/// </summary>
private int AppendRecords(PaymentGateway.FieldList source, PaymentGateway.FieldList records) {
	int result = 0;
	for (int index = 0; index < source.r(); index ++) AppendRecord(source.k(index), records);
	return result;
}

/// <summary>
/// Adds a record either on its own or, when combineRecords is on, into the block in combinedRecord.
/// The builders put the record-type letter right after STX, 'K', '1', '.' and 'Z' ('P' for
/// parameters, 'E' for ETB, 'T' for the trailer), and the branches below test that letter. A record
/// with 'H' there is always added on its own.
/// </summary>
private int AppendRecord(String data, PaymentGateway.FieldList records) {
	int result = 0;
	TextBuffer record = new TextBuffer();
	record.g(data);
	if (record.tm(5) == 'H') return records.h(record.S(), record.v());
	if (combineRecords == false) return records.h(record.S(), record.v());
	int length;
	// The parameter record seeds the block; since it is appended before any detail, later records
	// find the block already started.
	if (record.tm(5) == 'P') {
		record.o(0, record.v() - 2);
		return combinedRecord.h(record.S(), record.v());
	}
	if (combinedRecord.J() > 0) {
		length = record.v() - 4;
		if (length <= 0) return result;
		// A record joins the current block only if it is not the trailer and the block size plus
		// the record size minus 4 stays below 640. For example, a block at 600 with a 50-character
		// record gives 600 + 46 = 646, so the block is closed with byte 23 and flushed, and the
		// record starts a new block.
		if (combinedRecord.J() + length < 640 && record.tm(5) != 'T') {
			record.o(4, record.v() - 2);
			combinedRecord.h(record.S(), record.v());
		}
		else {
			Formatter.E(combinedRecord, 23);
			Formatter.g(combinedRecord);
			records.h(combinedRecord.c(), combinedRecord.J());
			combinedRecord.y();
			record.o(0, record.tm(5) == 'T' ? record.v() : record.v() - 2);
			combinedRecord.h(record.S(), record.v());
		}
		// A trailer is flushed at once, so it always ends the last block and nothing is left
		// behind in combinedRecord.
		if (record.tm(5) == 'T' && combinedRecord.J() > 0) {
			records.h(combinedRecord.c(), combinedRecord.J());
			combinedRecord.y();
		}
	}
	return result;
}

/// <summary>
/// Writes an 'E' record carrying the ETB value, preceded by a five-digit number from D(). It adds
/// to recordCount, so the trailer count and the rejected-record numbering include it.
/// </summary>
private int AddEtbRecord(PaymentGateway.FieldList records, String etb) {
	RecordWriter2 record = new RecordWriter2();
	recordCount ++;
	Formatter.E(record, 2);
	Formatter.B(record, "K");
	Formatter.B(record, "1");
	Formatter.B(record, ".");
	Formatter.B(record, "Z");
	Formatter.B(record, "E@@@@");
	Formatter.B(record, "V");
	Formatter.O(record, D(etb), 5);
	Formatter.B(record, etb);
	Formatter.E(record, 23);
	Formatter.g(record);
	return records.l(record.c());
}

/// <summary>
/// Turns the detail at index into records and folds its amounts into the batch totals. Both
/// overflow checks run before either total changes, so a 525 leaves the totals as they were. Errors
/// from the record builder are rethrown with the same code and the index added to the message.
/// </summary>
private int AddDetail(int index, PaymentGateway.FieldList records) {
	int code = 0;
	PaymentGateway.DetailAggregate detail = new PaymentGateway.DetailAggregate();
	ValidateIndex(index);
	if (D(GetDetailXml(index)) == 0) {
		TextBuffer emptyMessage = new TextBuffer();
		emptyMessage.g("Detail Record at index ");
		emptyMessage.y(index);
		emptyMessage.f(" is empty.");
		throw new PaymentGateway.EngineException(606, emptyMessage.S());
	}
	detail.ParseXml(GetDetailXml(index));
	// An E record is emitted only when the detail has a TsysEtb value that differs from the
	// previous detail's, so two consecutive details sharing a value produce one E record.
	if (D(detail.TsysEtb()) > 0) {
		if (CompareText(lastEtb.S(), detail.TsysEtb()) != 0) AddEtbRecord(records, detail.TsysEtb());
	}
	lastEtb.g(detail.TsysEtb());
	if (hashingTotal + base.W(detail.SettlementAmount()) < 0) throw new PaymentGateway.EngineException(525, "Field would wrap (BatchHashingTotal).");
	TextBuffer cashBack = new TextBuffer();
	// For the cash-back total, CashOverAmount is used when positive, otherwise DebitCashBack.
	if (base.W(detail.CashOverAmount()) > 0) cashBack.g(detail.CashOverAmount()); else cashBack.g(detail.DebitCashBack());
	if (cashBackTotal + base.W(cashBack.S()) < 0) throw new PaymentGateway.EngineException(525, "Field would wrap (BatchCashBackTotal).");
	hashingTotal += base.W(detail.SettlementAmount());
	cashBackTotal += base.W(cashBack.S());
	// Voided details still count toward the hashing and cash-back totals but not toward the net
	// deposit. Types 2, 6 and 9 subtract and all others add; amounts of 1000 (sale) and 300 (type
	// 2) give netDeposit 700 and hashingTotal 1300.
	if (!detail.VoidIndicator()) {
		if (detail.TransactionType() == 2 || detail.TransactionType() == 6 || detail.TransactionType() == 9) netDeposit -= base.W(detail.SettlementAmount()); else netDeposit += base.W(detail.SettlementAmount());
	}
	detail.SetProcessingCode(GetDetailLevel3(index));
	FieldList detailRecords = new FieldList();
	try {
		detail.WriteDetailRecord(detailRecords);
	}
	catch (PaymentGateway.EngineException ex) {
		TextBuffer message = new TextBuffer();
		message.g("Error Building Detail Record ");
		message.y(index);
		message.f(": ");
		code = ex.GetCode();
		message.f(ex.GetDescription());
		throw new PaymentGateway.EngineException(code, message.S());
	}
	AppendRecords(detailRecords, records);
	// The record count grows by DetailStatus(), plus one for EMV data, plus one for the detail
	// itself; for example, DetailStatus 2 with EMV data adds 4.
	recordCount += detail.DetailStatus();
	if (detail.HasEmvData()) recordCount ++;
	recordCount ++;
	return 0;
}

/// <summary>
/// Counts itself before writing, so the nine-digit record count includes the trailer: a header, a
/// parameter record and one detail that adds 1 give 4. The net deposit is written as an absolute
/// value, and the record ends with byte 3 instead of the 23 the other records use.
/// </summary>
private int BuildTrailer(RecordWriter2 output) {
	RecordWriter2 record = new RecordWriter2();
	recordCount ++;
	if (netDeposit < 0) netDeposit *= -1;
	Formatter.E(record, 2);
	Formatter.B(record, "K");
	Formatter.B(record, "1");
	Formatter.B(record, ".");
	Formatter.B(record, "Z");
	Formatter.B(record, "T@@@@");
	Formatter.a(record, transmissionDate, 4);
	Formatter.O(record, GetBatchNumber(), 3);
	Formatter.O(record, GetRecordCount(), 9);
	Formatter.a(record, FormatHashingTotal(), 16);
	Formatter.a(record, FormatCashBack(), 16);
	Formatter.a(record, FormatNetDeposit(), 16);
	Formatter.E(record, 3);
	Formatter.g(record);
	return output.h(record.c(), record.J());
}

/// <summary>
/// Checks that the reply in OutBuffer is complete and well-formed. An empty buffer returns 520, and
/// a reply shorter than 69 (processor 0) or 53 (processor 1) returns 512, both without throwing.
/// Otherwise the layout is checked field by field, where any violation throws 519 or 513, and 0 is
/// returned once every check passes.
/// </summary>
public override int OnTransactionComplete() {
	int length = 0;
	int position = 0;
	RecordWriter2 field = new RecordWriter2();
	length = OutBuffer.J();
	bool check = length == 0;
	if (check) return 520;
	check = GetProcessor() == 0 && length < 69;
	if (check) return 512;
	check = GetProcessor() == 1 && length < 53;
	if (check) return 512;
	ValidateFrame(OutBuffer.h(), length);
	// Expected layout: STX at 0, 'K' at 1, ".ZR@@@@" from 3, digits from 10 to 34, reply code GB,
	// RB or QD at 35, '0' at 37 and 38, a three-digit batch number at 39, and eight characters
	// from 42 that pass IsValidCharacter or are spaces or underscores.
	check = OutBuffer.Vf(0) != 2;
	if (check) throw new EngineException(519, "Corrupt Response: Missing STX.");
	check = OutBuffer.Vf(1) != 'K';
	if (check) throw new EngineException(513, "Invalid Response: Bad Record Format.");
	field.E(OutBuffer.Vh(3), 7);
	check = !field.KN(".ZR@@@@");
	if (check) throw new EngineException(519, "Corrupt Response: Not a response packet.");
	for (position = 10; position < 35; position ++) {
		check = OutBuffer.Vf(position) < '0' || OutBuffer.Vf(position) > '9';
		if (check) throw new EngineException(519, "Corrupt Response: Invalid characters found in numeric field.");
	}
	field.E(OutBuffer.Vh(35), 2);
	check = !field.KN("GB") && !field.KN("RB") && !field.KN("QD");
	if (check) throw new EngineException(519, "Corrupt Response: Invalid Response Code.");
	check = OutBuffer.Vf(37) != '0';
	if (check) throw new EngineException(519, "Corrupt Response: Invalid filler.");
	check = OutBuffer.Vf(38) != '0';
	if (check) throw new EngineException(519, "Corrupt Response: Invalid filler.");
	for (position = 39; position < 42; position ++) {
		check = OutBuffer.Vf(position) < '0' || OutBuffer.Vf(position) > '9';
		if (check) throw new EngineException(519, "Corrupt Response: Batch number not numeric.");
	}
	for (position = 42; position < 50; position ++) {
		check = !IsValidCharacter(OutBuffer.Vf(position)) && OutBuffer.Vf(position) != ' ' && OutBuffer.Vf(position) != '_';
		if (check) throw new EngineException(519, "Corrupt Response: Invalid character found in alphanumeric field.");
	}
	return 0;
}

/// <summary>
/// Reads fixed offsets from a reply already checked by OnTransactionComplete: the record count from
/// 10 (nine digits), the date from 19 (16), the code from 35 (2) and the batch number from 39 (3).
/// Only a code other than RB and QD returns normally; RB and QD always end in an exception.
/// </summary>
private int ParseResponse() {
	TextBuffer countText = new TextBuffer();
	TextBuffer batchText = new TextBuffer();
	responseDate.v(OutBuffer.Vh(19), 16);
	responseCode.v(OutBuffer.Vh(35), 2);
	countText.v(OutBuffer.Vh(10), 9);
	batchText.v(OutBuffer.Vh(39), 3);
	responseRecordCount = countText.h();
	responseBatchNumber = batchText.h();
	bool check = responseCode.c("RB");
	if (check) {
		settlementDate.q();
		// Error data runs from offset 50 to two bytes before the end, capped at 32; a 90-byte
		// reply gives 90 - 2 - 50 = 38, which is cut to 32.
		int length = OutBuffer.J() - 2 - 50;
		check = length > 32;
		if (check) length = 32;
		errorType.v(OutBuffer.Vh(42), 1);
		errorRecordNumber.v(OutBuffer.Vh(43), 4);
		errorDataSource.v(OutBuffer.Vh(47), 1);
		errorFieldIndex.v(OutBuffer.Vh(48), 2);
		errorData.v(OutBuffer.Vh(50), length);
		return ThrowBatchError();
	}
	check = responseCode.c("QD");
	if (check) {
		// For QD, the four characters at offset 42 are reported as their first two and last two
		// characters joined by '/'.
		settlementDate.v(OutBuffer.Vh(42), 4);
		TextBuffer message = new TextBuffer();
		message.g("Duplicate BatchNumber. Previous batch was settled on ");
		message.Q(settlementDate.S(), 2);
		message.D('/');
		message.Q(settlementDate.tV(2), 2);
		throw new EngineException(527, message.S());
	}
	// For an accepted reply, nine characters from offset 42 become the settlement date.
	settlementDate.v(OutBuffer.Vh(42), 9);
	return 0;
}

/// <summary>
/// Always throws 527 and picks the message from the rejected record number: 0 gives a general
/// rejection, 1 the header, 2 the parameter record, a number equal to recordCount the trailer, and
/// anything else a detail. The field index selects a name from the matching table; error type 'U'
/// with field 0, or an index past the table's end, gives that record's generic message.
/// </summary>
private int ThrowBatchError() {
	TextBuffer message = new TextBuffer();
	bool check = GetDetailCountValue() == 0;
	if (check) throw new EngineException(527, "Rejected Batch. Check error properties or contact Vital for more information.");
	check = GetDetailCountValue() == 1;
	if (check) {
		check = !(errorType.tm(0) == 'U' && GetErrorFieldIndex() == 0) && GetErrorFieldIndex() <= 18;
		if (check) {
			string[] headerFields = new string[] { "An unknown field", "Record Format", "Application Type", "Message Delimiter", "X.25 Routing Id", "Record Type", "MerchantBankId", "AgentBankNumber", "AgentChainNumber", "MerchantNumber", "MerchantStoreNumber", "MerchantTerminalNumber", "DeviceCode or MerchantIndustryCode", "MerchantCurrencyCode", "MerchantLanguage", "MerchantTimeZone", "Batch Transmission Date", "BatchNumber", "Blocking Indicator" };
			message.g("Error in header record. ");
			message.f(headerFields[GetErrorFieldIndex()]);
			message.f(" is missing or invalid.");
			throw new PaymentGateway.EngineException(527, message.S());
		}
		throw new PaymentGateway.EngineException(527, "Unknown error in Header Record. Possible missing or invalid merchant information.");
	}
	check = GetDetailCountValue() == 2;
	if (check) {
		check = !(errorType.tm(0) == 'U' && GetErrorFieldIndex() == 0) && GetErrorFieldIndex() <= 11;
		if (check) {
			string[] parameterFields = new string[] { "An unknown field", "Record Format", "Application Type", "Message Delimiter", "X.25 Routing Id", "Record Type", "MerchantCountryCode", "MerchantZip", "MerchantCategoryCode", "Merchant Name, ServicePhone/City, or State", "MerchantLocationNumber", "TerminalId" };
			message.g("Error in parameter record. ");
			message.f(parameterFields[GetErrorFieldIndex()]);
			message.f(" is missing or invalid.");
			throw new PaymentGateway.EngineException(527, message.S());
		}
		throw new PaymentGateway.EngineException(527, "Unknown error in Parameter Record. Possible missing or invalid merchant information.");
	}
	check = GetDetailCountValue() == GetRecordCount();
	if (check) {
		check = !(errorType.tm(0) == 'U' && GetErrorFieldIndex() == 0) && GetErrorFieldIndex() <= 11;
		if (check) {
			string[] trailerFields = new string[] { "An unknown field", "Record Format", "Application Type", "Message Delimiter", "X.25 Routing Id", "Record Type", "BatchTransmissionDate", "BatchNumber", "BatchRecordCount", "BatchHashingTotal", "CashBackTotal", "BatchNetDeposit" };
			message.g("Server specified there was an error calculating Trailer Record fields. ");
			message.f(trailerFields[GetErrorFieldIndex()]);
			message.f(" is in error.");
			throw new PaymentGateway.EngineException(527, message.S());
		}
		throw new PaymentGateway.EngineException(527, "Unknown error in Trailer Record.");
	}
	// Maps the rejected record number back to a detail index: details start at record 3, and each
	// one takes one record plus its level-3 line items. Example: record 6 with two line items on
	// detail 0 ends with index 1. A level-3 parse failure counts as zero line items.
	int index;
	int recordNumber = 3;
	for (index = 0; recordNumber < GetDetailCountValue(); index ++, recordNumber ++) {
		try {
			PaymentGateway.Level3Data level3 = new PaymentGateway.Level3Data();
			level3.ReadLevel3Xml(GetDetailLevel3(index));
			recordNumber += level3.GetLineItemCount();
		}
		catch (PaymentGateway.EngineException) {
		}
	}
	failedDetailIndex = index;
	// Error type 'C' reports the unsupported card type from the error data instead of a field
	// name.
	check = errorType.tm(0) == 'C';
	if (check) {
		message.g("Card Type Error in the Detail Record at index ");
		message.y(failedDetailIndex);
		message.f(". Type '");
		message.f(GetCardNumber());
		message.f("' is not supported by this merchant account.");
		throw new PaymentGateway.EngineException(527, message.S());
	}
	check = !(errorType.tm(0) == 'U' && GetErrorFieldIndex() == 0) && GetErrorFieldIndex() <= 25;
	if (!check) {
		message.g("Unknown error in the Detail Record at index ");
		message.y(failedDetailIndex);
		message.f(". Possible missing or invalid detail information.");
		throw new PaymentGateway.EngineException(527, message.S());
	}
	string[] detailFields = new string[] { "An unknown field", "Record Format", "Application Type", "Message Delimiter", "X.25 Routing Id", "Record Type", "Transaction Code", "CardholderId", "AccountDataSource", "CardNumber", "RequestedACI", "ResponsedACI", "AuthSourceCode", "TransactionNumber", "ResponseCode", "ResponseApprovalCode", "TransactionDate", "TransactionTime", "ResponseAVS", "TransactionId", "ValidationCode", "Void Indicator", "Transaction Status Code", "Reimbursement Attribute", "SettlementAmount", "AuthorizedAmount" };
	message.g("Error in the Detail Record at index ");
	message.y(failedDetailIndex);
	message.f(". ");
	message.f(detailFields[GetErrorFieldIndex()]);
	message.f(" is missing or invalid.");
	throw new PaymentGateway.EngineException(527, message.S());
}

/// <summary>
/// Handles PreParseAggregate, LocationNumber, CombineRecords and DeviceCode here and hands every
/// other name to the base class. For each of the four, the y() result chooses between returning the
/// current value as text and storing the setting's value, after which an empty string is returned.
/// </summary>
protected internal override String ReadSetting(PaymentGateway.FieldReader setting) {
	bool check = setting.c("PreParseAggregate");
	if (check) {
		check = setting.y();
		if (check) return preParseAggregate == true ? "True" : "False"; else preParseAggregate = setting.I();
	}
	else {
		check = setting.c("LocationNumber");
		if (check) {
			check = setting.y();
			if (check) return locationNumber.S(); else locationNumber.g(setting.c());
		}
		else {
			check = setting.c("CombineRecords");
			if (check) {
				check = setting.y();
				if (check) return combineRecords == true ? "True" : "False"; else combineRecords = setting.I();
			}
			else {
				check = setting.c("DeviceCode");
				if (check) {
					check = setting.y();
					if (check) return DeviceFields.S(); else DeviceFields.g(setting.c());
				}
				else return base.ReadSetting(setting);
			}
		}
	}
	return "";
}

/// <summary>
/// Packet events are forwarded only when the parent implements ClientEvents; otherwise the data is
/// dropped silently.
/// </summary>
public override void OnDataSent(byte[] data) {
	if (clientEvents != null) clientEvents.FireDataPacketIn(data);
}

public override void OnDataReceived(byte[] data) {
	if (clientEvents != null) clientEvents.FireDataPacketOut(data);
}

/// <summary>
/// Fires the Error event without throwing; SendRecord uses it to report 594 before raising the
/// matching exception.
/// </summary>
public void RaiseError(int code, String description) {
	if (clientEvents != null) clientEvents.FireError(code, description);
}

/// <summary>
/// Base handling runs first, then the event is forwarded when a ClientEvents parent exists.
/// </summary>
public override void OnConnected(int code, String description) {
	base.OnConnected(code, description);
	if (clientEvents != null) clientEvents.FireConnected(code, description);
}

public override void OnDisconnected(int code, String description) {
	base.OnDisconnected(code, description);
	if (clientEvents != null) clientEvents.FireDisconnected(code, description);
}
}

}

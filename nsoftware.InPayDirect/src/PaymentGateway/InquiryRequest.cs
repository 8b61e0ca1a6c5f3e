/*
 * Builds batch inquiry and batch close records and parses the totals and detail records returned
 * for them. CloseEmptyBatch and CloseBatch clear the response lists, set base transaction type 5
 * or 6, and write one batch record. WriteBatchHeader adds the BT/RS inquiry group only for type 5
 * with a non-zero inquiry type. ParseTokenData fills the summary and detail lists and the match
 * flag, which the accessor methods return as live lists.
 */
using System;
namespace PaymentGateway
{
	   internal class InquiryRequest : PaymentTransaction
	   {
		    int inquiryType ;
		    int requestStatus ;
		    bool batchMatched;
		    TextBuffer inquiryCode = new TextBuffer();
		    /// <summary>
		    /// Refilled by Gratuity on each call; ClearResponseFields doesn't touch it.
		    /// </summary>
		    internal ObjectList entries=new ObjectList();
		    ObjectList summaryRecords=new ObjectList();
		    ObjectList detailRecords=new ObjectList();
		    public InquiryRequest (object owner, object app): base(owner, app)
		    {    
			    try {         
				    ResetTransaction();         
			    }      catch (EngineException) {}
		    }

		    /// <summary>
		    /// Clears and rebuilds the list with one entry per batch index, from the batch sequence
		    /// number, time and date at that index. It returns the same list object each time, so a
		    /// list kept from an earlier call changes too.
		    /// </summary>
		    public ObjectList Gratuity() {
			    entries.Clear();
			    for (int i = 0; i < BatchCount(); i++)
			    {
				    entries.Add(new NativePaymentType(BatchSequenceNumberAt(i), BatchTimeAt(i), BatchDateAt(i)));
			    }
			    return entries;
		    }

		    /// <summary>
		    /// Builds a new BatchData on each call. Its transaction count comes from
		    /// batchTransCount.h() through GetClosedItemCount and its inquiry count from
		    /// authorizedAmount.h() through GetOpenItemCount.
		    /// </summary>
		    public BatchData DebitKsn(){
			    BatchData result= new BatchData();
			    result.SetResponseTime(ResponseTime());
			    result.SetStatus(ResponseStatus());
			    result.SetMessage(ResponseMessage());
			    ((ChargeResponseData)result).SetAuthorizedAmount(AuthorizedAmount());
			    result.SetAuthCode(ResponseAuthCode());
			    result.SetBatchClose(this.BatchCloseDate());
			    result.SetBatchNetAmount(BatchNetAmount());
			    result.SetBatchOpen(BatchOpenDate());
			    result.SetBatchTransCount(GetClosedItemCount());
			    result.SetInquiryCount(GetOpenItemCount());
			    result.SetBatchDetail(ResponseDate());
			    return result;
		    }
		    /// <summary>
		    /// The inquiry defaults are set before the base reset runs, and the result of the base
		    /// reset is returned.
		    /// </summary>
		    public override int ResetTransaction()
		    {
			    SetInquiryType(1);
			    SetRequestStatus(0);
			    SetInquiryCode("99");
			    batchMatched = false;
			    return base.ResetTransaction();
		    }

		    /// <summary>
		    /// Only the summary and detail lists are cleared here, before the base clears its own
		    /// fields.
		    /// </summary>
		    public override int ClearResponseFields()
		    {
			    detailRecords.Clear();
			    summaryRecords.Clear();
			    return base.ClearResponseFields();
		    }
		    public int GetOpenItemCount()
		    {
			    return this.authorizedAmount.h();
		    }

		    public int GetClosedItemCount()
		    {
			    return this.batchTransCount.h();
		    }
		    /// <summary>
		    /// For "ErrorCode", a true y() returns ResponseDate(); any other case, including a
		    /// false y(), falls through to the base.
		    /// </summary>
		    protected internal override string ReadSetting(FieldReader transData)
		    {
			    if (transData.c("ErrorCode")) {
				    if (transData.y()) return this.ResponseDate();
			    }
			    return base.ReadSetting(transData);
		    }

		    /// <summary>
		    /// Closes a batch with the fixed net amount "00000000.00" under base transaction type
		    /// 5, which lets WriteBatchHeader add the inquiry group.
		    /// </summary>
		    public  int CloseEmptyBatch(){
			    RecordWriter2 root=new RecordWriter2();
			    ClearResponseFields();
			    SetTransactionType(5);
			    WriteBatchRecord(root, "00000000.00");
			    return ExecuteRequest(root, true);
		    }

		    public int CloseBatch(string net){
			    RecordWriter2 root=new RecordWriter2();
			    ClearResponseFields();
			    // Throws 546 when D returns 0 for the net amount; the length check happens later
			    // in WriteBatchRecord.
			    if (((IEngineAccess)this).D(net) == 0) {
				    throw new EngineException(546, "You must include the Batch Net Amount when attempting this transaction.");
			    }
			    SetTransactionType(6);
			    WriteBatchRecord(root,net);
			    return ExecuteRequest(root, true);
		    }

		    /// <summary>
		    /// Writes the header, the fixed zero fields, the net amount and a 0x1c byte, then
		    /// SystemInformation written through N with 23 and ' ', a 0x1c byte, "00000000", the
		    /// optional batch header group and the record end. Always returns 0.
		    /// </summary>
		    private int WriteBatchRecord(RecordWriter2 node, string net){
			    // A D value above 11 throws 511. The fixed "00000000.00" used by CloseEmptyBatch
			    // has 11 characters, matching the limit in the message.
			    if (((IEngineAccess)this).D(net) > 11) {
				    throw new EngineException(511, "Net Amount can be a maximum of 11 characters in length.");
			    }
			    WriteHeaderRecord(node);
			    ((RecordWriter2)node).r("000000");
			    ((RecordWriter2)node).r("000");
			    node.f('0');
			    ((RecordWriter2)node).r("000000");
			    ((RecordWriter2)node).r(net);
			    node.Z(Convert.ToByte(0x1c));
			    node.N((this.SystemInformation()), 23, ' ');
			    node.Z(Convert.ToByte(0x1c));
			    ((RecordWriter2)node).r("00000000");
			    WriteBatchHeader(node);
			    WriteRecordEnd(node);
			    return 0;
		    }

		    /// <summary>
		    /// Returns 0 without writing anything unless the base transaction type is 5 and the
		    /// inquiry type is non-zero, so CloseBatch, which uses type 6, never writes this group.
		    /// </summary>
		    protected internal int WriteBatchHeader(RecordWriter2 node) {
			    int count = 0;
			    if (TransactionType() != 5) return 0;
			    if (InquiryType() == 0) return 0;
			    node.v(10, 0x1c);
			    ((RecordWriter2)node).r("BT");
			    node.a(InquiryType());
			    node.I((this.BillingPostalCode()), 2, ' ');
			    node.Z(Convert.ToByte(0x1c));
			    ((RecordWriter2)node).r("RS");
			    // 'I' is written for request status 0 and 'S' for 1, the only two values
			    // SetRequestStatus accepts.
			    node.f(DebitPin() == 0 ? 'I' : 'S');
			    node.Z(Convert.ToByte(0x1c));
			    return count;
		    }

		    public string BillingPostalCode() {
			    return inquiryCode.S();
		    }

		    public int InquiryType() {
			    return inquiryType;
		    }

		    public int DebitPin() {
			    return requestStatus;
		    }

		    public int SetInquiryCode(string b) {
			    return Validator.W(inquiryCode, b, 2);
		    }

		    /// <summary>
		    /// Accepts inquiry types 0 through 3; SetRequestStatus accepts only 0 or 1, and both
		    /// throw 511 otherwise.
		    /// </summary>
		    public int SetInquiryType(int b) {
			    if (!(b >= 0 && b < 4)) throw new EngineException(511, "Invalid inquiry type.");
			    inquiryType = b;
			    return 0;
		    }

		    public int SetRequestStatus(int b) {
			    if (b==0 || b == 1) {
				    requestStatus = b;
				    return 0;
			    } else throw new EngineException(511, "Invalid Request Status.");
		    }

		    /// <summary>
		    /// Null or empty input returns 0 straight away. Only the first matching prefix among
		    /// "TT", "TD" and "MD" is handled, any other token is ignored, and the result is always
		    /// 0.
		    /// </summary>
		    public override int ParseTokenData(string responseMessage) {
			    if((object) responseMessage == null || responseMessage.Length == 0) return 0;
			    TextBuffer recordMessage = new TextBuffer();
			    recordMessage.g(responseMessage);
			    if (recordMessage.e("TT")) {
				    recordMessage.tU(2);
				    // int.Parse throws FormatException when these two characters aren't digits,
				    // and Substring throws ArgumentOutOfRangeException when fewer than two remain.
				    int count = int.Parse(recordMessage.S().Substring(0, 2));
				    recordMessage.tU(2);
				    // The loop ends after the parsed count or as soon as v() drops below 22,
				    // whichever comes first, so a short message adds fewer records than its count.
				    for (int iter = 0; iter < count && recordMessage.v() >= 22; iter++) {
					    AddTotalsRecord(recordMessage.S());
					    recordMessage.tU(22);
				    }
			    } else if (recordMessage.e("TD")) {
				    recordMessage.tU(2);
				    int count = int.Parse(recordMessage.S().Substring(0, 2));
				    recordMessage.tU(2);
				    for (int iter = 0; iter < count && recordMessage.v() >= 28; iter++)
				    {
					    this.AddDetailRecord(recordMessage.S());
					    recordMessage.tU(28);
				    }
			    } else if (recordMessage.e("MD")) {
				    // The flag is set only when c matches "MDM"; any other MD token sets it to
				    // false.
				    batchMatched = recordMessage.c("MDM");
			    }
			    return 0;
		    }

		    public bool IsBatchMatched() {
			    return batchMatched;
		    }

		    public ObjectList IndustryType() {
			    return detailRecords;
		    }

		    public ObjectList SummaryRecords() {
			    return summaryRecords;
		    }

		    /// <summary>
		    /// Splits one detail record through KeyEncoding.q with the bounds 0–6, 6–8, 8–9, 9–15
		    /// and 15–28; the last bound matches the 28 used by the TD loop.
		    /// </summary>
		    private  void AddDetailRecord(string buffer) {
			    string type = KeyEncoding.q(buffer, 0, 6);
			    string mdea = KeyEncoding.q(buffer, 6, 8);
			    string checkd = KeyEncoding.q(buffer, 8, 9);
			    string trxx = KeyEncoding.q(buffer, 9, 15);
			    string amt = KeyEncoding.q(buffer, 15, 28);
			    detailRecords.Add(new NativeBatchDetails(type, mdea, checkd, trxx, amt));
		    }

		    /// <summary>
		    /// Uses the bounds 0–2, 2–6 and 8–14, so the 22 used by the TT loop is wider than
		    /// anything read here.
		    /// </summary>
		    private void AddTotalsRecord(string buffer) {
			    string type = KeyEncoding.q(buffer, 0, 2);
			    string cradn = KeyEncoding.q(buffer, 2, 6);
			    string amt = KeyEncoding.q(buffer, 8, 14);
			    summaryRecords.Add(new NativeBatchTotals(type, cradn, amt));
		    }

	}
}

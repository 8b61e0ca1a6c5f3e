/*
 * Drives card transactions: each operation method selects a code from 0 to 12 through
 * SetTransactionType2 and calls Execute. Execute clears the response fields, writes the header,
 * card, reference, industry, EMV and trailer groups in that order (activation and refund take
 * shorter paths), and sends the record. The stored code, read through this class's
 * DuplicateIndicator, decides the transaction code string and which fields each writer emits.
 * ParseTokenData fills the returned-message and third-party fields that BuildRequest then copies
 * into a GiftCardResponseBase.
 */
using System;
namespace PaymentGateway
{
	   internal sealed class PaymentRequest : PaymentTransaction
	   {
		     /// <summary>
		     /// Null unless the owner implements IGiftCardComponent; only then are errors and
		     /// packet bytes forwarded.
		     /// </summary>
		     IGiftCardComponent component ;
		     int transactionType;
		     bool allowPartial;
		     int cardSequenceNumber;
		     int totalCardsActivated;
		     bool hasEmvData;
		     TextBuffer postalCode = new TextBuffer();
		     TextBuffer debitPin = new TextBuffer();
		     TextBuffer invoice = new TextBuffer();
		     TextBuffer voiceAuthCode = new TextBuffer();
		     TextBuffer thirdPartyId = new TextBuffer();
		     TextBuffer returnedMessageA = new TextBuffer();
		     TextBuffer returnedMessageC = new TextBuffer();
		     TextBuffer returnedMessageB = new TextBuffer();
		    public PaymentRequest (object owner, object app): base(owner, app)
		    {    
			    try {         
				    ResetTransaction();         
			    }      catch (EngineException) {}
			    if (owner is IGiftCardComponent) {
				    this.component = (IGiftCardComponent) owner;
			    }
		    }

		     /// <summary>
		     /// Replaced with a new object each time BuildRequest runs.
		     /// </summary>
		     internal GiftCardResponseBase response;

		    public override void OnError(int errorcode, string description)
		 	{
				    if (this.component != null) component.FireError(errorcode, description);
		 	}

		    public override void OnRequestBytes(byte[] buf)
		 	{
				    if (this.component != null) component.FireDataPacketIn(buf);
		 	}

		    public override void OnResponseBytes(byte[] buf)
		 	{
				    if (this.component != null) component.FireDataPacketOut(buf);
		 	}

		    /// <summary>
		    /// Returns the transaction code set by SetTransactionType2, not the base duplicate
		    /// indicator; WriteTrailerFields reaches the base one through
		    /// base.DuplicateIndicator().
		    /// </summary>
		    public int DuplicateIndicator() {
			    return transactionType;
		    }

		    public bool AllowPartial() {
			    return allowPartial;
		    }

		    public string PostalCode() {
			    return postalCode.S();
		    }

		    public string DebitPin() {
			    return debitPin.S();
		    }

		    public int CustomerName() {
			    return cardSequenceNumber;
		    }

		    public int TotalCardsActivated() {
			    return totalCardsActivated;
		    }

		    public bool HasEmvData() {
			    return hasEmvData;
		    }

		    public string Invoice() {
			    return invoice.S();
		    }

		    public string VoiceAuthCode() {
			    return voiceAuthCode.S();
		    }

		    public int SetAllowPartial(bool b) {
			    allowPartial = b ? true : false;
			    return 0;
		    }

		    public int SetHasEmvData(bool b) {
			    hasEmvData = b ? true : false;
			    return 0;
		    }

		    public int SetVoiceAuthCode(string b) {
			    return Validator.W(voiceAuthCode, b, 6);
		    }

		    /// <summary>
		    /// SetTransactionRefIndex stores the buffer that DebitPin() returns, checked by
		    /// Validator.W with 10. SetOrderId stores the buffer that PostalCode() returns, without
		    /// validation; WriteIndustryData writes both.
		    /// </summary>
		    public int SetTransactionRefIndex(string b) {
			    return Validator.W(debitPin, b, 10);
		    }

		    public int SetOrderId(string b) {
			    return postalCode.g(b);
		    }

		    /// <summary>
		    /// Accepts 0 through 12 and throws 511 otherwise; it is also reached through the
		    /// SVTransactionType setting.
		    /// </summary>
		    public int SetTransactionType2(int b) {
			    if (!(b >= 0 && b < 13)) throw new EngineException(511, "Invalid Transaction Type.");
			    transactionType = b;
			    return 0;
		    }

		    /// <summary>
		    /// Accepts 0 through 99, and SetTotalCardsActivated does the same; both values are
		    /// written through b with 2 and '0' in WriteIndustryData.
		    /// </summary>
		    public int SetCardSequenceNumber(int b) {
			    if (!(b >= 0 && b <= 99)) throw new EngineException(511, "Invalid value for CardSequenceNumber. Must be between 1 and 99.");
			    cardSequenceNumber = b;
			    return 0;
		    }

		    public int SetTotalCardsActivated(int b) {
			    if (!(b >= 0 && b <= 99)) throw new EngineException(511, "Invalid value for TotalCardsActivated. Must be between 1 and 99.");
			    totalCardsActivated = b;
			    return 0;
		    }

		    public int SetInvoice(string b) {
			    return Validator.W(invoice, b, 12);
		    }

		    /// <summary>
		    /// A null card skips the entry-source check and is stored as given; the writers call
		    /// RequireCard before they use Card.
		    /// </summary>
		    public override void SetCard(CardData2 b)
		    {
			    if (b != null)
			    {
				    switch (b.EntryDataSource())
				    {
				    case 1: // Valid types are: 1,2,3,4,7
				    case 2:
				    case 3:
				    case 4:
				    case 7:
					    break;
				    default:
					    throw new EngineException(511, "Invalid Entry Data Source.");
				    }
			    }
			    this.Card = b;
		    }

		    public string ThirdPartyId() {
			    return this.thirdPartyId.S();
		    }

		    public string ReturnedMessageA() {
			    return this.returnedMessageA.S();
		    }

		    public string ReturnedMessageC() {
			    return returnedMessageC.S();
		    }

		    public string ReturnedMessageB() {
			    return this.returnedMessageB.S();
		    }

		    /// <summary>
		    /// Sets the defaults after the base reset: industry 0, code 0, one card activated, card
		    /// sequence 1, empty order and reference fields, both flags off and no voice code. The
		    /// invoice buffer is left as it was.
		    /// </summary>
		    public override int ResetTransaction()
		    {
			    base.ResetTransaction();

			    SetIndustryType(0);
			    SetTransactionType2(0);
			    SetTotalCardsActivated(1);
			    SetCardSequenceNumber(1);
			    SetOrderId("");
			    SetTransactionRefIndex("");
			    SetAllowPartial(false);
			    SetHasEmvData(false);
			    voiceAuthCode.q();
			    return 0;
		    }

		    /// <summary>
		    /// A voice authorization code switches the code from 0 to 4, which makes WriteEmvData
		    /// write that code; ForceSale uses 3 or 6 and PriorAuthorize 1 or 5 the same way.
		    /// </summary>
		    public int Authorize() {
			    if (voiceAuthCode.v() == 0) SetTransactionType2(0); else SetTransactionType2(4);
			    return Execute();
		    }

		    public int ForceSale() {
			    if (voiceAuthCode.v() == 0) SetTransactionType2(3); else SetTransactionType2(6);
			    return Execute();
		    }

		    /// <summary>
		    /// Refund and Reversal both zero the amount before choosing code 12 or 10.
		    /// </summary>
		    public int Refund() {
			    SetTransactionAmount("0.00");
			    SetTransactionType2(12);
			    return Execute();
		    }

		    /// <summary>
		    /// The invoice number is the given code when D measures it above 0 and
		    /// AuthorizedAmount() otherwise. Code 7 then makes Execute take its shorter activation
		    /// path.
		    /// </summary>
		    public int ActivateCard(string b, string code) {
			    this.SetReferenceNumber(b);
			    this.SetInvoiceNumber(((IEngineAccess)this).D(code) > 0 ? code : this.AuthorizedAmount());
			    SetTransactionType2(7);
			    return Execute();
		    }

		    public int PriorAuthorize() {
			    if (voiceAuthCode.v() == 0) SetTransactionType2(1); else SetTransactionType2(5);
			    return Execute();
		    }

		    public int Reversal() {
			    SetTransactionAmount("0.00");
			    SetTransactionType2(10);
			    return Execute();
		    }

		    public int Inquiry() {
			    SetTransactionType2(11);
			    return Execute();
		    }

		    /// <summary>
		    /// The order of the Write calls sets the order of the groups in the record, and
		    /// ClearResponseFields runs first so fields left from an earlier response aren't read
		    /// back.
		    /// </summary>
		    public int Execute() {
			    RecordWriter2 node = new RecordWriter2();
			    ClearResponseFields();
			    SetTransactionType(0);
			    // Activation needs a ReferenceNumber (error 546), switches the base type to 4, and
			    // writes only the header, the EMV block and the industry data, with no card,
			    // reference or trailer groups.
			    if (DuplicateIndicator() == 7) {
				    if (ReferenceNumber.v() == 0) throw new EngineException(546, "You must set the ReferenceNumber before attempting this transaction.");
				    SetTransactionType(4);
				    WriteHeaderRecord(node);
				    WriteEmvData(node);
				    WriteIndustryData(node);
			    } else {
				    WriteHeaderRecord(node);
				    WriteCardData(node);
				    WriteReferenceData(node);
				    WriteIndustryData(node);
				    // A refund (code 12) stops after the industry data, so no EMV block or trailer
				    // is written.
				    if (DuplicateIndicator() != 12) {
					    WriteEmvData(node);
					    WriteTrailerFields(node);
				    }
			    }
			    WriteRecordEnd(node);
			    return SendRequest(node);
		    }


		    /// <summary>
		    /// Clears the four fields that ParseTokenData fills, so a response without B1–B5 leaves
		    /// them empty.
		    /// </summary>
		    public override int ClearResponseFields()
		    {
			    thirdPartyId.q();
			    this.returnedMessageA.q();
			    returnedMessageC.q();
			    returnedMessageB.q();
			    return base.ClearResponseFields();
		    }

		    /// <summary>
		    /// Maps codes 0–12 to their code strings, with 6 giving "77" and 12 giving "79"; any
		    /// other value gives an empty string.
		    /// </summary>
		    public override string TransactionCode() {
			    switch (DuplicateIndicator()) {
			    case 0:
				    return "70";
			    case 1:
				    return "71";
			    case 2:
				    return "72";
			    case 3:
				    return "73";
			    case 4:
				    return "74";
			    case 5:
				    return "75";
			    case 6:
				    return "77";
			    case 7:
				    return "78";
			    case 8:
				    return "80";
			    case 9:
				    return "81";
			    case 10:
				    return "82";
			    case 11:
				    return "83";
			    case 12:
				    return "79";
			    case 13:
				    return "";
			    default:
				    return "";
			    }
		    }

		    /// <summary>
		    /// For every code except 7, two 0x1c bytes are written first, and a refund writes two
		    /// more. Then come "014", the order-id buffer at 15 with ' ', the reference buffer at
		    /// 10 with ' ', a partial flag and four card-count characters.
		    /// </summary>
		    public override int WriteIndustryData(RecordWriter2 node)
		    {
			    if (this.DuplicateIndicator() != 7) {
				    node.Z(Convert.ToByte(0x1c));
				    node.Z(Convert.ToByte(0x1c));
				    if (this.DuplicateIndicator() == 12) {
					    node.Z(Convert.ToByte(0x1c));
					    node.Z(Convert.ToByte(0x1c));
				    }
			    }
			    ((RecordWriter2)node).r("014");
			    node.I((this.PostalCode()), 15, ' ');
			    node.I((this.DebitPin()), 10, ' ');
			    // 'Y' is written only for code 3 with the local AllowPartial flag set; the P8
			    // group in the trailer uses the base AllowPartialAuths flag instead.
			    if (this.DuplicateIndicator() == 3 && AllowPartial()) {
				    node.f('Y');
			    } else {
				    node.f('N');
			    }
			    // Example: after a reset, Authorize (code 0) passes card sequence 1 and total 1 to
			    // b, each with 2 and '0'. Code 2 writes "00" before the total, and any other code
			    // writes "0000".
			    switch (DuplicateIndicator()) {
			    case 0:
			    case 1:
			    case 4:
			    case 5:
				    node.b(CustomerName(), 2, '0');
				    node.b(TotalCardsActivated(), 2, '0');
				    break;
			    case 2:
				    ((RecordWriter2)node).r("00");
				    node.b(TotalCardsActivated(), 2, '0');
				    break;
			    default:
				    ((RecordWriter2)node).r("0000");
				    break;
			    }
			    node.Z(Convert.ToByte(0x1c));
			    return 0;
		    }

		    /// <summary>
		    /// Activation writes the reference number through k with 8 and the account number, each
		    /// followed by a 0x1c byte. Every other code writes a run of 0x1c bytes with the voice
		    /// code inside it.
		    /// </summary>
		    public override int WriteEmvData(RecordWriter2 node) {
			    RequireCard();
			    if (this.DuplicateIndicator() == 7) {
				    node.k(this.ReferenceNumberText(), 8);
				    node.Z(Convert.ToByte(0x1c));
				    ((RecordWriter2)node).r(this.Card.AccountNumber());
				    node.Z(Convert.ToByte(0x1c));
				    return 0;
			    }
			    node.Z(Convert.ToByte(0x1c));
			    // The voice authorization code is written only for codes 4, 5, 6 and 9; other
			    // codes leave that field empty.
			    if (DuplicateIndicator() == 4 || DuplicateIndicator() == 5 || DuplicateIndicator() == 6 || DuplicateIndicator() == 9) {
				    ((RecordWriter2)node).r(this.VoiceAuthCode());
			    }
			    node.Z(Convert.ToByte(0x1c));
			    node.Z(Convert.ToByte(0x1c));
			    node.Z(Convert.ToByte(0x1c));
			    node.Z(Convert.ToByte(0x1c));
			    // A card that is not present gets one more 0x1c byte than a present one.
			    if (this.Card.IsCardPresent()) return 0;
			    node.Z(Convert.ToByte(0x1c));
			    return 0;
		    }

		    /// <summary>
		    /// Always writes TA, P1, P2 and P8. The CV group appears only for a present card whose
		    /// cardholder name D measures above 0, DU only when the base duplicate indicator is
		    /// non-zero, CD only with customer-defined data, and RN only with an invoice.
		    /// </summary>
		    public override int WriteTrailerFields(RecordWriter2 node)
		    {
			    ((RecordWriter2)node).r("TA");
			    node.f('Y');
			    node.Z(Convert.ToByte(0x1c));
			    RequireCard();	
			    if (this.Card.IsCardPresent()) {
				    int cc = ((IEngineAccess)this).D(this.Card.CardholderName());
				    if(cc > 0) {
					    ((RecordWriter2)node).r("CVPI1VF");
					    node.a(cc);
					    ((RecordWriter2)node).r(this.Card.CardholderName());
					    node.Z(Convert.ToByte(0x1c));
				    }
			    }
			    ((RecordWriter2)node).r("P1");
			    ((RecordWriter2)node).r(this.vendorId.S());
			    ((RecordWriter2)node).r(this.softwareId.S());
			    node.I((this.hardwareSerialNumber.S()), 20, ' ');
			    node.Z(Convert.ToByte(0x1c));
			    ((RecordWriter2)node).r("P2");
			    ((RecordWriter2)node).r("");
			    ((RecordWriter2)node).r("4C");
			    ((RecordWriter2)node).r("40");
			    ((RecordWriter2)node).r("10");
			    ((RecordWriter2)node).r("76");
			    ((RecordWriter2)node).r("08");
			    node.Z(Convert.ToByte(0x1c));
			    ((RecordWriter2)node).r("P8");
			    // The P8 partial flag can be '1' only for code 3; every other code sends '0'.
			    if (this.DuplicateIndicator() == 3) 
				    node.f(this.AllowPartialAuths ? '1' : '0');
			    else
				    node.f('0');

			    node.f(this.RequestBalanceInfo ? '1' : '0');
			    node.Z(Convert.ToByte(0x1c));
			    // Example: a base duplicate indicator of 2 writes "DU", '0' and then a(1), since
			    // one is subtracted.
			    if (base.DuplicateIndicator() != 0) {
				    ((RecordWriter2)node).r("DU");
				    node.f('0');
				    node.a(base.DuplicateIndicator() - 1);
				    node.Z(Convert.ToByte(0x1c));
			    }
			    if (this.customerDefinedData.v() > 0) {
				    ((RecordWriter2)node).r("CD");
				    ((RecordWriter2)node).r(this.customerDefinedData.S());
				    node.Z(Convert.ToByte(0x1c));
			    }
			    if (this.invoice.v() > 0) {
				    ((RecordWriter2)node).r("RN");
				    node.I((this.invoice.S()), 12, ' ');
				    node.Z(Convert.ToByte(0x1c));
			    }
			    return 0;
		    }

		    /// <summary>
		    /// Null or empty input returns 0. Prefixes are tried in the order shown and the first
		    /// match wins; anything unmatched goes to the base parser.
		    /// </summary>
		    public override int ParseTokenData(string response)
		    {
			    if((object) response == null || response.Length == 0) return 0;
			    TextBuffer respMsg = new TextBuffer();
			    respMsg.g(response);
			    if (respMsg.e("CVVR")) {
				    return cvvResponseCode.v(respMsg.tV(4), 1);
			    }
			    if (respMsg.e("B1")) return this.returnedMessageA.g(respMsg.tV(2));
			    if (respMsg.e("B3")) return this.returnedMessageB.g(respMsg.tV(2));
			    if (respMsg.e("B4")) return this.thirdPartyId.g(respMsg.tV(2));
			    if (respMsg.e("B5")) return this.returnedMessageC.g(respMsg.tV(2));
			    // An FB token aborts parsing by throwing 601, with tV(2) appended to the message.
			    if (respMsg.e("FB")) {
				    TextBuffer fail = new TextBuffer();
				    fail.g("Block Activation Failed for Card number ");
				    fail.f(respMsg.tV(2));
				    throw new EngineException(601, fail.S());
			    }
			    return base.ParseTokenData(response);
		    }

		    /// <summary>
		    /// Balance comes from B1 (returnedMessageA), PreviousBalance from B5 (returnedMessageC)
		    /// and CashOut from B3 (returnedMessageB). SetResponseType is called twice, first with
		    /// ThirdPartyId and then with ResponseType() through the ChargeResponseData type.
		    /// </summary>
		    public void BuildRequest()
		    {
			    response = new GiftCardResponseBase();
			    response.SetResponseDate((this.ResponseDate()));
			    response.SetResponseType((this.ThirdPartyId()));
			    response.SetBatchTransactionCount((this.BatchTransactionCount()));
			    ((ChargeResponseData)response).SetResponseType((this.ResponseType()));
			    response.SetResponseTime((this.ResponseTime()));
			    response.SetCavvCode((this.ResponseCavvCode()));
			    response.SetCvvResponseCode((this.CvvResponseCode()));
			    response.SetBatchDetail((this.BatchDetail()));
			    response.SetBatchHeader((this.BatchHeader()));
			    response.SetCardCode((this.ResponseCardCode()));
			    response.SetStatus((this.ResponseStatus()));
			    response.SetMessage((this.ResponseMessage()));
			    response.SetAuthorizedAmount((this.AuthorizedAmount()));
			    response.SetAuthCode((this.ResponseAuthCode()));
			    response.SetBalance((this.ReturnedMessageA()));
			    response.SetPreviousBalance((this.ReturnedMessageC()));
			    response.SetCashOut((this.ReturnedMessageB()));
		    }

		    /// <summary>
		    /// Each call rebuilds the response from the current fields, so an object returned
		    /// earlier keeps its old values.
		    /// </summary>
		    public GiftCardResponseBase GetRequest()
		    {
			    BuildRequest();
			    return response;
		    }
		    /// <summary>
		    /// Each of the three names reads the current value when transData.y() is true;
		    /// otherwise it stores the value from transData through the matching validating setter
		    /// and returns "". Other names go to the base.
		    /// </summary>
		    protected internal override string ReadSetting(FieldReader transData)
		    {
			    if (transData.c("POSRetrievalNumber")) {
				    if (transData.y()) return this.Invoice();
				    this.SetInvoice(transData.c());
				    return "";
			    }
			    if (transData.c("SVTransactionType")) {
				    // Example: after Authorize with a voice code, reading SVTransactionType
				    // returns "4".
				    if (transData.y()) return ""+ this.DuplicateIndicator();
				    this.SetTransactionType2(transData.Q());
				    return "";
			    }
			    if (transData.c("VoiceAuthCode")) {
				    if (transData.y()) return this.VoiceAuthCode();
				    this.SetVoiceAuthCode(transData.c());
				    return "";
			    }
			    return base.ReadSetting(transData);
		    }

	}
}

/*
 * Builds, sends and parses EBT requests on top of PaymentTransaction, for cash benefits (type 0)
 * and food stamps (type 1). The constructor resets all fields and keeps the first argument as host
 * when it is an IComponentCore, so errors and byte packets can be forwarded. RequestCashBack,
 * RequestBalanceInquiry, RequestSale and RequestCredit each set ebtTransactionType (0, 1, 2 and 3)
 * and call SendEbtTransaction. That method clears old results, checks KSN and PIN, writes the
 * request sections in a fixed order, sends it and then runs ParseEbtResponse. ParseEbtResponse
 * fills six response buffers, which BuildRequest copies into a BenefitResponseRecord together with
 * the base response values.
 */
using System.Windows.Forms;

namespace PaymentGateway {
#pragma warning disable 0184
#pragma warning disable 0168

  internal sealed class EbtTransaction : PaymentTransaction {
    /// <summary>
    /// Null unless the constructor got an IComponentCore; while null, the three On* overrides do
    /// nothing.
    /// </summary>
    private IComponentCore host;
    private int benefitType;
    /// <summary>
    /// Selects the code returned by TransactionCode (0 gives "61", 1 gives "66", 2 gives "63", 3
    /// gives "65") and which parts WriteEmvData and WriteTrailerFields emit.
    /// </summary>
    private int ebtTransactionType;
    private TextBuffer transferFromAccount = (new TextBuffer());
    private TextBuffer transferToAccount = (new TextBuffer());
    private TextBuffer postalCode = (new TextBuffer());
    private TextBuffer responseCode = (new TextBuffer());
    private TextBuffer hostCode = (new TextBuffer());
    private TextBuffer customerName = (new TextBuffer());
    private TextBuffer merchantNumber = (new TextBuffer());
    private TextBuffer referenceNumber = (new TextBuffer());
    /// <summary>
    /// Stays null until BuildRequest runs; each BuildRequest call replaces it.
    /// </summary>
    internal BenefitResponseRecord request;

    #region Accessors

    /// <summary>
    /// Any EngineException raised while resetting is discarded, so construction always reaches the
    /// host assignment.
    /// </summary>
    public EbtTransaction(object pValue, object pValue2) : base(pValue, pValue2) {
      try {
        ResetTransaction();
      }
      catch (EngineException e) {
      }
      if (pValue is IComponentCore) {
        host = ((IComponentCore)pValue);
      }
    }

    public override void OnError(int pValue, string pValue2) {
      if (host != null) host.FireError(pValue, pValue2);
    }

    /// <summary>
    /// Outgoing request bytes go to FireDataPacketIn and response bytes to FireDataPacketOut.
    /// </summary>
    public override void OnRequestBytes(byte[] pValue) {
      if (host != null) host.FireDataPacketIn(pValue);
    }

    public override void OnResponseBytes(byte[] pValue) {
      if (host != null) host.FireDataPacketOut(pValue);
    }

    /// <summary>
    /// TrackData shares its storage with SetCardKsn through BillingPostalCode; ChainCode and
    /// Gratuity below read the values that SetDebitKsn and SetPinBlock write.
    /// </summary>
    public string TrackData() {
      return BillingPostalCode();
    }

    public string ChainCode() {
      return DebitKsn();
    }

    public string Gratuity() {
      return DebitPin();
    }

    public int GetBenefitType() {
      return benefitType;
    }

    private int EbtTransactionType() {
      return ebtTransactionType;
    }

    private string TransferFromAccount() {
      return transferFromAccount.S();
    }

    private string TransferToAccount() {
      return transferToAccount.S();
    }

    #endregion

    #region Methods

    public int SetCardKsn(string pValue) {
      return SetBillingPostalCode(pValue);
    }

    public int SetDebitKsn(string pValue) {
      return base.SetDebitKsn(pValue);
    }

    public int SetPinBlock(string pValue) {
      return SetDebitPin(pValue);
    }

    public int SetBenefitType(int pValue) {
      // Only 0 (cash benefits) and 1 (food stamps) are accepted; 2 or -1 throws 511 and keeps the
      // old value.
      if (pValue < 0 || pValue >= 2) throw new EngineException(511, "Invalid BenefitType.");
      benefitType = pValue;
      return 0;
    }

    private int SetEbtTransactionType(int pValue) {
      ebtTransactionType = pValue;
      return 0;
    }

    private int SetTransferFromAccount(string pValue) {
      return Validator.W(transferFromAccount, pValue, 6);
    }

    private int SetTransferToAccount(string pValue) {
      return Validator.W(transferToAccount, pValue, 15);
    }

    public string PostalCode() {
      return postalCode.S();
    }

    public string GetResponseCode() {
      return responseCode.S();
    }

    public string GetHostCode() {
      return hostCode.S();
    }

    public string CustomerName() {
      return customerName.S();
    }

    public string MerchantNumber() {
      return merchantNumber.S();
    }

    public string GetReferenceNumber() {
      return referenceNumber.S();
    }

    public override int ResetTransaction() {
      // The base reset runs first so that the EBT defaults set below take effect over it. Industry
      // type 0 is one that ValidateRequiredFields accepts.
      base.ResetTransaction();
      SetIndustryType(0);
      SetBenefitType(0);
      SetCardKsn("");
      SetDebitKsn("");
      SetPinBlock("");
      SetEbtTransactionType(0); /* EBTTransactionType */
      SetTransferFromAccount(""); /* TransferFromAccount.AccountType */
      SetTransferToAccount(""); /* Transfer ToAccount.AccountType */
      return 0;
    }

    public int RequestCashBack() {
      /* 1 = Food Stamps */
      if (GetBenefitType() == 1) {
        // For food stamps, a cash back of "0.00" or "0" goes through q() before the v() > 0 test,
        // so only other non-empty cash back values raise 593.
        if (BillingPostalCode2.c("0.00") || BillingPostalCode2.c("0")) BillingPostalCode2.q();
        if (BillingPostalCode2.v() > 0) throw new EngineException(593, "You cannot request cash back for Food Stamps.");
      }
      SetEbtTransactionType(0);
      return SendEbtTransaction();
    }

    public int RequestCredit() {
      /* 0 = Cash Benefits */
      if (GetBenefitType() == 0) throw new EngineException(593, "Credits/Returns not supported for cash benefits.");
      // Cash benefits are refused above, so code "65" is only sent for food stamps.
      SetEbtTransactionType(3);
      return SendEbtTransaction();
    }

    public int RequestSale(string pValue, string pValue2) {
      // A transfer needs no PIN or KSN, because SendEbtTransaction skips that check for type 2.
      // pValue becomes the from-account (validated with 6) and pValue2 the to-account (with 15).
      SetEbtTransactionType(2); /* EBT Transfer */
      SetPinBlock("");
      SetDebitKsn("");
      SetTransferFromAccount(pValue);
      SetTransferToAccount(pValue2);
      return SendEbtTransaction();
    }

    public int RequestBalanceInquiry() {
      // The amount is forced to "0.00". WriteTrailerFields returns early for type 1, so no trailer
      // tokens are written.
      SetTransactionAmount("0.00");
      SetEbtTransactionType(1);
      return SendEbtTransaction();
    }

    public override int ValidateRequiredFields() {
      // Only industry types 0 and 3 pass; any other value throws 593 before the base checks run.
      switch (IndustryType()) {
        case 0: /* Retail */
        case 3: /* Restaurant */
          break;
        default: 
          throw new EngineException(593, "Invalid IndustryType. EBT transactions can only be sent for the Retail and Restaurant industries.");
      }
      return base.ValidateRequiredFields();
    }

    public override bool HasDebitCard() {
      return true;
    }

    public int SendEbtTransaction() {
      RecordWriter2 message;

      // Clearing comes first so that results from an earlier call cannot mix into this one.
      ClearResponseFields();
      SetTransactionType(0);
      // Except for transfers, both the debit KSN (ChainCode) and the debit PIN (Gratuity) must
      // give a non-zero D() result; otherwise 593 is thrown before anything is written.
      if (EbtTransactionType() != 2 && (0 == ((IEngineAccess)this).D(ChainCode()) || 0 == ((IEngineAccess)this).D(Gratuity()))) throw new EngineException(593, "You must specify a CardKSN and CardPIN for EBT transactions.");
      SetPinCapability(1);

      message = new RecordWriter2();
      // The order of these calls sets the layout of the request; WriteEmvData and
      // WriteTrailerFields are the EBT overrides below.
      WriteHeaderRecord(message);
      WriteCardData(message);
      WriteReferenceData(message);
      WriteTerminalData(message);
      WriteEmvData(message);
      WriteTrailerFields(message);
      WriteRecordEnd(message);
      SendRequest(message);

      // The method returns ParseEbtResponse's 0; the SendRequest result is not used.
      return ParseEbtResponse();
    }

    public override int WriteEmvData(RecordWriter2 pValue) {
      // Two Z(28) calls, then 'C' for cash benefits or 'F' for food stamps. Only transfers add the
      // from-account (width 6 via k) and the to-account.
      pValue.Z(28);
      pValue.Z(28);

      pValue.f((GetBenefitType() == 0) ? 'C' : 'F');
      if (EbtTransactionType() == 2) {
        pValue.k(TransferFromAccount(), 6);
        ((RecordWriter2)pValue).r(TransferToAccount());
      }
      return 0;
    }

    public override int WriteTrailerFields(RecordWriter2 pValue) {
      // RequireCard runs before the type 1 early return, so balance inquiries still need a card.
      RequireCard();

      if (EbtTransactionType() == 1) return 0;
      pValue.Z(28);
      pValue.Z(28);
      pValue.Z(28);
      pValue.Z(28);
      pValue.Z(28);

      // A card that is not present adds a sixth Z(28) after the five above.
      if (Card.IsCardPresent() == false) {
        pValue.Z(28);
      }

      if (base.DuplicateIndicator() != 0) {
        ((RecordWriter2)pValue).r("DU");
        pValue.f('0'); /* must be literal numeric zero */
        // The sequence number written is the indicator minus one; an indicator of 1 writes 0, and
        // 3 writes 2.
        pValue.a(base.DuplicateIndicator() - 1); /* Duplicate Checking Sequence Number */
        pValue.Z(28);
      }

      if (customerDefinedData.v() > 0) {
        ((RecordWriter2)pValue).r("CD");
        ((RecordWriter2)pValue).r(customerDefinedData.S());
        pValue.Z(28);
      }
      return 0;
    }

    public override int ClearResponseFields() {
      postalCode.q();
      responseCode.q();
      hostCode.q();
      customerName.q();
      merchantNumber.q();
      referenceNumber.q();
      return base.ClearResponseFields();
    }

    public override string TransactionCode() {
      switch (EbtTransactionType()) {
        case 0: return "61";
        case 1: return "66";
        case 2: return "63";
        case 3: return "65";
        default: return "";
      }
    }

    /// <summary>
    /// Null is stored without checks. Entry sources 1 to 4 and 7 are accepted; 5, 6 and any other
    /// value throw 511 and leave Card unchanged.
    /// </summary>
    public override void SetCard(CardData2 pValue) {
      if (pValue != null) {
        switch (pValue.EntryDataSource()) {
          case 1:
          case 2:
          case 3:
          case 4:
          case 7:
            break;
          case 5:
          case 6:
          default:
            throw new EngineException(511, "Invalid Entry Data Source." );
        }
      }
      base.Card = pValue;
    }

    private int ParseEbtResponse() {
      CsvSplitter parser;
      byte[] delimiters;
      string payload;

      parser = new CsvSplitter();
      delimiters = new byte[] {28, 29, 3};
      payload = responsePayload.c();
      parser.i(payload, responsePayload.J(), delimiters);
      parser.J(false);
      // The first four O() results are discarded. The next six are stored in the order hostCode,
      // postalCode, responseCode, referenceNumber, customerName, merchantNumber.
      parser.O();
      parser.O();
      parser.O();
      parser.O();

      hostCode.g(parser.O());
      postalCode.g(parser.O());
      responseCode.g(parser.O());
      referenceNumber.g(parser.O());
      customerName.g(parser.O());
      merchantNumber.g(parser.O());
      parser.J(true);
      // After J(true), every remaining item is passed to ParseTokenData for as long as u() is
      // true.
      while (parser.u()) {
        ParseTokenData(parser.O());
      }

      return 0;
    }

    public void BuildRequest() {
      request = new BenefitResponseRecord();
      ((ChargeResponseData)request).SetResponseDate(ResponseDate());
      ((ChargeResponseData)request).SetBatchTransactionCount(BatchTransactionCount());
      request.SetResponseType(ResponseType());

      request.SetResponseTime(ResponseTime());

      request.SetCavvCode(ResponseCavvCode());
      request.SetCvvResponseCode(CvvResponseCode());
      request.SetBatchDetail(BatchDetail());

      request.SetBatchHeader(BatchHeader());
      request.SetCardCode(ResponseCardCode());
      request.SetStatus(ResponseStatus());
      request.SetMessage(ResponseMessage());
      request.SetAuthorizedAmount(AuthorizedAmount());
      request.SetAuthCode(ResponseAuthCode());

      // The six EBT buffers are mapped to balances: postalCode to available, responseCode to
      // ledger, hostCode to beginning, then customerName, merchantNumber and referenceNumber to
      // the three cash balances.
      request.SetAvailableBalance(PostalCode());
      request.SetLedgerBalance(GetResponseCode());
      request.SetBeginningBalance(GetHostCode());
      request.SetCashAvailableBalance(CustomerName());
      request.SetCashLedgerBalance(MerchantNumber());
      request.SetCashBeginningBalance(GetReferenceNumber());
    }

    public BenefitResponseRecord GetRequest() {
      // The record is rebuilt on every call, so it always reflects the latest parsed response.
      BuildRequest();
      return request;
    }

    protected internal override string ReadSetting(FieldReader pValue) {
      return base.ReadSetting(pValue);
    }

    #endregion

  }
#pragma warning restore 0184
#pragma warning restore 0168
}

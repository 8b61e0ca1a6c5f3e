/*
 * Builds and sends Interac debit requests on top of PaymentTransaction. The constructor resets all
 * state and keeps the first argument as host when it is an InteracHost, for error and packet
 * events. The Interac transaction type (27, 28, 29, 44, 45, 47, 48 or 56) steers everything.
 * SubmitTransaction, RequestPinChange, RequestCurrentKeys and RequestReversalAdvice set or check
 * the type and call SendDebitTransaction, which picks a base transaction type, writes the card,
 * reference, EMV and trailer sections in a fixed order, and sends. Type 56 responses are read by
 * fixed positions in ParseResponseBody; DT, MC, EK and CK tokens fill this class's fields.
 * CreateMac and BuildCurrentKeyRequest build strings from the same state, and BuildRecord copies
 * the results into a CanadianResponseRecord.
 */
using System;
using System.Windows.Forms;

namespace PaymentGateway {
#pragma warning disable 0184
#pragma warning disable 0168

  internal sealed class InteracTransaction : PaymentTransaction {
    private InteracHost host;
    /// <summary>
    /// Written by SetPinBlock; when non-empty, WriteTrailerFields adds an IS token.
    /// </summary>
    private TextBuffer stan = (new TextBuffer());
    private TextBuffer pinPadSerialNumber = (new TextBuffer());
    private TextBuffer macValue = (new TextBuffer());
    /// <summary>
    /// Holds 0, 1 or 2 and is read through PostalCode(). 0 blocks sending for every type except 56;
    /// 1 is sent as '1' and 2 as '2'.
    /// </summary>
    private int accountType;
    /// <summary>
    /// Holds 0 to 9 from SetGoodsIndicator, is read through Amount() and sent as the EK token; an
    /// EK token in the response overwrites it.
    /// </summary>
    private int encryptedKey;
    private TextBuffer dateTime = (new TextBuffer());
    private TextBuffer macResponse = (new TextBuffer());
    /// <summary>
    /// Filled from the CK response token and used by BuildCurrentKeyRequest and BuildRecord.
    /// </summary>
    private TextBuffer currentKeysA = (new TextBuffer());
    private TextBuffer currentKeysB = (new TextBuffer());
    private int interacTransactionType;
    /// <summary>
    /// This field and reversalReason are set only by RequestReversalAdvice and written only for
    /// type 47.
    /// </summary>
    private int originalTransactionType;
    private int reversalReason;
    private bool currentKeysIndicator;
    /// <summary>
    /// Null until BuildRecord runs; each call replaces it.
    /// </summary>
    internal CanadianResponseRecord transactionRecord;

    #region Accessors

    /// <summary>
    /// A reset failure is discarded, so the host is still captured.
    /// </summary>
    public InteracTransaction(object pValue, object pValue2) : base(pValue, pValue2) {
      try {
        ResetTransaction();
      }
      catch (EngineException e) {
      }
      if (pValue is InteracHost) {
        host = ((InteracHost)pValue);
      }
    }

    public override void OnError(int pValue, string pValue2) {
      if (host != null) host.FireError(pValue, pValue2);
    }

    /// <summary>
    /// Request bytes go to FireDataPacketIn and response bytes to FireDataPacketOut.
    /// </summary>
    public override void OnRequestBytes(byte[] pValue) {
      if (host != null) host.FireDataPacketIn(pValue);
    }

    public override void OnResponseBytes(byte[] pValue) {
      if (host != null) host.FireDataPacketOut(pValue);
    }

    public string GetStan() {
      return stan.S();
    }

    public int PostalCode() {
      return accountType;
    }

    public int Amount() {
      return encryptedKey;
    }

    public string GetPinPadSerialNumber() {
      return pinPadSerialNumber.S();
    }

    public string ChainCode() {
      return macValue.S();
    }

    public int GetInteracTransactionType() {
      return interacTransactionType;
    }

    /// <summary>
    /// Here DebitPin returns the card's Track1 value. The encrypted PIN is the base DebitPin, read
    /// through GetEncryptedDebitPin, and ValidateRequiredFields requires both.
    /// </summary>
    public string DebitPin() {
      return Card.Track1();
    }

    public string GetEncryptedDebitPin() {
      return base.DebitPin();
    }

    public string GetKeyBlock() {
      return ReferenceNumberText();
    }

    /// <summary>
    /// Returns the value SetChainCode stores through SetInvoiceNumber.
    /// </summary>
    public string IndustryType() {
      return InvoiceNumber();
    }

    public string GetCardNumber() {
      return Card.AccountNumber();
    }

    #endregion

    #region Methods

    public int SetChainCode(string pValue) {
      return SetInvoiceNumber(pValue);
    }

    public int SetKeyBlock(string pValue) {
      return SetReferenceNumber(pValue);
    }

    /// <summary>
    /// Stores into the base DebitPin, which WriteEmvData sends as the encrypted PIN.
    /// </summary>
    public int SetDebitKsn(string pValue) {
      return SetDebitPin(pValue);
    }

    public int SetTrack2Data(string pValue) {
      int rc = 0;
      CardBrand tap;

      // Input with D() == 0 clears the card's track and account number and returns without
      // parsing.
      if (((IEngineAccess)this).D(pValue) == 0) {
        Card.ParseTrack("");
        Card.SetAccountNumber("");
        return rc;
      }
      tap = new CardBrand();
      tap.W(pValue);
      tap.nF();
      // nn() == 1 is refused as Track 1 data and 0 as invalid; any other value stores X() as the
      // track and O() as the account number.
      if (tap.nn() == 1) throw new EngineException(593, "Cannot fill the CardTrack2Data property with Track 1 data.");
      if (tap.nn() == 0) throw new EngineException(593, "Invalid track data.");
      Card.ParseTrack(tap.X());
      Card.SetAccountNumber(tap.O());
      return rc;
    }

    public int SetPinBlock(string pValue) {
      return Validator.B(stan, pValue, 8, 4);
    }

    public int SetPinPadSerialNumber(string pValue) {
      return Validator.W(pinPadSerialNumber, pValue, 16);
    }

    public int SetMacValue(string pValue) {
      return Validator.W(macValue, pValue, 8);
    }

    public int SetAccountType(int pValue) {
      switch (pValue) {
        case 0:
        case 1:
        case 2:
          accountType = pValue;
          return 0;
        default:
          throw new EngineException(511, "Invalid AccountType.");
      }
    }

    public int SetGoodsIndicator(int pValue) {
      // For example, 10 throws 511 and leaves the previous value in place.
      if (pValue < 0 || pValue > 9) throw new EngineException(511, "EncryptedKey must be between 0 and 9 inclusive.");
      encryptedKey = pValue;
      return 0;
    }

    public int SetInteracTransactionType(int pValue) {
      // PIN capability and entry data source are set before validation, so they stay changed even
      // when the type is rejected.
      SetPinCapability(1);
      Card.SetEntryDataSource(1);
      switch (pValue) {
        case 27:
        case 28:
        case 29:
        case 44:
        case 45:
        case 47:
        case 48:
        case 56:
          interacTransactionType = pValue;
          return 0;
        default:
          throw new EngineException(511, "Invalid Interac Transaction Type.");
      }
    }

    public string GetDateTime() {
      return dateTime.S();
    }

    public string GetMacField() {
      return macResponse.S();
    }

    public string GetCurrentKeysA() {
      return currentKeysA.S();
    }

    public string GetCurrentKeysB() {
      return currentKeysB.S();
    }

    public bool GetCurrentKeysIndicator() {
      return currentKeysIndicator;
    }

    public string GetTransactionKeyData() {
      return BatchHeader();
    }

    public override int ResetTransaction() {
      base.ResetTransaction();
      SetIndustryType(0);
      // A new card is created before SetTrack2Data("") runs, because that path calls
      // Card.ParseTrack. Account type 0 means SetAccountType must be called before any type other
      // than 56 can be sent.
      base.Card = new CardData2();
      SetChainCode("");
      SetKeyBlock("");
      SetDebitKsn("");
      SetTrack2Data("");
      SetPinBlock("");
      SetPinPadSerialNumber("");
      SetMacValue("");
      SetAccountType(0);
      SetGoodsIndicator(0);
      SetInteracTransactionType(27);
      return 0;
    }

    public override int SubmitTransaction() {
      switch (GetInteracTransactionType()) {
        // Types 47, 48 and 56 can only be sent through RequestReversalAdvice, RequestPinChange and
        // RequestCurrentKeys.
        case 47:
        case 48:
        case 56:
          throw new EngineException(593, "You cannot authorize this transaction type. Please use the supplied methods for this functionality.");
        default:
          int rc = SendDebitTransaction();
          return rc;
      }
    }

    public int RequestPinChange() {
      /* MAC Reversal function */
      SetInteracTransactionType(48);
      return SendDebitTransaction();
    }

    public int RequestCurrentKeys() {
      /* GetCurrentKey function */
      SetInteracTransactionType(56);
      // The amount is cleared; WriteReferenceData also skips the amount for type 56.
      SetTransactionAmount("");
      return SendDebitTransaction();
    }

    public int RequestReversalAdvice(int pValue, int pValue2) {
      // Only sales-type originals 27, 28 and 29 are accepted, with reason 1 to 3. For example,
      // (28, 2) leads WriteTrailerFields to write TC 28 and RR 2.
      switch (pValue) {
        case 27:
        case 28:
        case 29:
          originalTransactionType = pValue;
          break;
        default:
          throw new EngineException(593, "Cannot obtain reversal advice for that transaction type.");
      }
      if (pValue2 < 1 || pValue2 > 3) throw new EngineException(593, "Invalid or unsupported reason code.");
      reversalReason = pValue2;
      SetInteracTransactionType(47);
      return SendDebitTransaction();
    }

    public string CreateMac() {
      // Refused for 48 and 56. Otherwise the parts are concatenated with widths: merchant number
      // 12, terminal 3, transaction code 2, account number 19, amount 9 and sequence counter 6
      // (both with '0'), plus the account type when it is non-zero.
      switch (GetInteracTransactionType()) {
        case 48:
          throw new EngineException(593, "Use the MACValue from the original request for MAC Reversals.");
        case 56:
          throw new EngineException(593, "You cannot create a MAC for a Current Key Request.");
        default:
          RecordWriter2 resultString = new RecordWriter2();
          resultString.l(MerchantNumber(), 12);
          resultString.l(TerminalNumber(), 3);
          resultString.k(TransactionCode(), 2);
          resultString.k(Card.AccountNumber(), 19);
          resultString.N(TransactionAmount(), 9, '0');
          resultString.N(SequenceCounter.S(), 6, '0');
          if (PostalCode() != 0) {
            resultString.a(PostalCode());
          }
          string result = resultString.c();
          return result;
      }
    }

    public string BuildCurrentKeyRequest() {
      RecordWriter2 resultString = new RecordWriter2();
      // Type 56 uses only the two key halves. Other types put the authorized amount (8), sequence
      // counter (6), response date (6) and batch header (8) in front of them.
      if (GetInteracTransactionType() == 56) {
          resultString.l(currentKeysA.S(), 16);
          resultString.l(currentKeysB.S(), 16);
      } else {
        resultString.l(AuthorizedAmount(), 8);
        resultString.N(SequenceCounter.S(), 6, '0');
        resultString.l(ResponseDate(), 6);
        resultString.l(BatchHeader(), 8);

        resultString.l(currentKeysA.S(), 16);
        resultString.l(currentKeysB.S(), 16);
      }
      return resultString.c();
    }

    public override int ValidateRequiredFields() {
      // The base checks run first; the PIN pad serial number is then required for every type.
      base.ValidateRequiredFields();

      if (0 == ((IEngineAccess)this).D(GetPinPadSerialNumber())) throw new EngineException(593, "You must set the PIN Pad Serial Number for all transactions.");

      // Type 27 forbids cash back and 28 requires it. Type 56 returns without further checks, and
      // 48 needs the encrypted PIN and track but no MAC. The remaining types fall through to the
      // PIN, track and MAC checks below.
      switch (GetInteracTransactionType()) {
        case 27:
          if (0 < ((IEngineAccess)this).D(BillingPostalCode())) throw new EngineException(593, "You cannot send Cash Back with this transaction type. (use ittSaleWithCashBack).");
          break;
        case 28:
          if (0 == ((IEngineAccess)this).D(BillingPostalCode())) throw new EngineException(593, "You must send Cash Back with this transaction type.");
          break;
        case 56:
          return 0;
        case 48:
          if (0 == ((IEngineAccess)this).D(base.DebitPin())) throw new EngineException(593, "You must supply the encrypted Debit PIN for this transaction.");
          if (0 == ((IEngineAccess)this).D(DebitPin())) throw new EngineException(593, "You must supply Track2 data from the magnetic stripe on the back of the credit card.");
          return 0;
        case 44:
        case 45:
          SetBillingPostalCode("");
          // Clearing the stan means no IS token is written for these types.
          SetPinBlock("");
          break;
        case 46:
          break;
        case 47:
          break;
      }

      if (0 == ((IEngineAccess)this).D(base.DebitPin())) throw new EngineException(593, "You must supply the encrypted Debit PIN for this transaction.");
      if (0 == ((IEngineAccess)this).D(DebitPin())) throw new EngineException(593, "You must supply Track2 data from the magnetic stripe on the back of the credit card.");
      if (0 == ((IEngineAccess)this).D(ChainCode())) throw new EngineException(593, "You must supply a MAC Value.");

      return 0;
    }

    public int SendDebitTransaction() {
      RecordWriter2 message;

      ClearResponseFields();
      // Base transaction type 5 is used for 56, 4 for 44 and 45, and 0 otherwise.
      switch (GetInteracTransactionType()) {
        case 56:
          SetTransactionType(5);
          break;
        case 44:
        case 45:
          SetTransactionType(4);
          break;
        default:
          SetTransactionType(0);
          break;
      }

      message = new RecordWriter2();
      WriteHeaderRecord(message);
      WriteCardData(message);
      WriteReferenceData(message);
      WriteEmvData(message);
      WriteTrailerFields(message);
      WriteRecordEnd(message);
      // Unlike the other sections, SendRequest's result is what callers get back.
      return SendRequest(message);
    }

    public override int WriteCardData(RecordWriter2 pValue) {
      // Type 56 writes no card section. Types 44 and 45 put the reference number (width 8) and a
      // Z(28) in front of the base card data.
      if (GetInteracTransactionType() == 56) return 0;
      switch (GetInteracTransactionType()) {
        case 44:
        case 45:
          pValue.k(ReferenceNumberText(), 8);
          pValue.Z(28);
          break;
      }
      base.WriteCardData(pValue);
      return 0;
    }

    public override int WriteReferenceData(RecordWriter2 pValue) {
      // The amount is skipped for 56; "00000000" is left out for 47, 44 and 45.
      if (GetInteracTransactionType() != 56) {
          pValue.N(TransactionAmount(), 9, '0');
      }
      pValue.Z(28);
      if (GetInteracTransactionType() != 47
       && GetInteracTransactionType() != 44
       && GetInteracTransactionType() != 45) {
        ((RecordWriter2)pValue).r("00000000");
      }
      pValue.Z(28);
      return 0;
    }

    public override int WriteEmvData(RecordWriter2 pValue) {
      // Type 56 gets only ten Z(28) calls. Other types write the PIN and cash back and then eight
      // Z(28) calls, or six for types 44 and 45.
      if (GetInteracTransactionType() == 56) return WriteFieldSeparators(pValue, 10);
      ((RecordWriter2)pValue).r(base.DebitPin()); /* encrypted PIN */
      pValue.Z(28);
      ((RecordWriter2)pValue).r(BillingPostalCode());

      WriteFieldSeparators(pValue, 6);
      if (GetInteracTransactionType() != 44
       && GetInteracTransactionType() != 45) {
        WriteFieldSeparators(pValue, 2);
      }

      return 0;
    }

    public override int WriteTrailerFields(RecordWriter2 pValue) {
      string timeStamp;

      // Tokens follow a fixed order: TC and RR for reversals, IS, DT, IN, PP, EK, MC, CD, P8, then
      // the EMV tag data.
      if (GetInteracTransactionType() == 47) {
        ((RecordWriter2)pValue).r("TC");
        pValue.a(originalTransactionType); /* OriginalTransactionType */
        pValue.Z(28);
        ((RecordWriter2)pValue).r("RR");
        pValue.a(reversalReason); /* ReversalReason */
        pValue.Z(28);
      }

      if (stan.v() > 0) {
        ((RecordWriter2)pValue).r("IS");
        pValue.N(GetStan(), 8, '0');
        pValue.Z(28);
      }

      // The local time is formatted as month, day, four-digit year, hours, minutes and seconds
      // with no separators, for 14 digits in all.
      timeStamp = DateTime.Now.ToString("MMddyyyyHHmmss");
      ((RecordWriter2)pValue).r("DT");
      ((RecordWriter2)pValue).r(timeStamp);
      pValue.Z(28);

      if (GetInteracTransactionType() != 56) {
        // This check is reached during writing, so a missing account type fails after the earlier
        // sections are already built.
        if (0 == PostalCode()) throw new EngineException(593, "You must set the AccountType before performing this transaction.");
        ((RecordWriter2)pValue).r("IN");
        pValue.k(GetCardNumber(), 19);
        pValue.f((PostalCode() == 1) ? '1' : '2'); /* AccountType */
        pValue.Z(28);
      }

      ((RecordWriter2)pValue).r("PP");
      ((RecordWriter2)pValue).r(GetPinPadSerialNumber());
      pValue.Z(28);

      if (GetInteracTransactionType() != 56) {
        ((RecordWriter2)pValue).r("EK");
        pValue.a(Amount());
        pValue.Z(28);
      }

      if (GetInteracTransactionType() != 56) {
        if (0 < ((IEngineAccess)this).D(ChainCode())) {
          ((RecordWriter2)pValue).r("MC");
          // The MC token is written only when a MAC value is set and the type is not 56.
          pValue.k(ChainCode(), 8);
          pValue.Z(28);
        }
      }

      if (customerDefinedData.v() > 0) {
        // Values longer than 30 go through ta(30) before the CD token is written.
        if (customerDefinedData.v() > 30) {
          customerDefinedData.ta(30);
        }
        ((RecordWriter2)pValue).r("CD");
        ((RecordWriter2)pValue).r(customerDefinedData.S());
        pValue.Z(28);
      }

      ((RecordWriter2)pValue).r("P8");
      // P8 has two flags, partial authorizations first and balance info second, each '1' or '0'.
      pValue.f((AllowPartialAuths == true) ?'1':'0');
      pValue.f((RequestBalanceInfo == true) ? '1' : '0');
      pValue.Z(28);

      WriteEmvTagData(pValue);
      return 0;
    }

    /// <summary>
    /// Returns the type number as text; unlisted values give "".
    /// </summary>
    public override string TransactionCode() {
      switch (GetInteracTransactionType()) {
        case 27: return "27";
        case 28: return "28";
        case 29: return "29";
        case 32: return "32";
        case 33: return "33";
        case 36: return "36";
        case 37: return "37";
        case 38: return "38";
        case 39: return "39";
        case 44: return "44";
        case 45: return "45";
        case 47: return "47";
        case 48: return "48";
        case 49: return "49";
        case 56: return "56";
      }
      return "";
    }

    /// <summary>
    /// Calls Z(28) pValue2 times; a count of zero or less writes nothing. The return value is
    /// always 0.
    /// </summary>
    private int WriteFieldSeparators(RecordWriter2 pValue, int pValue2) {
      int i = 0;
      for (int index = 0; index < pValue2; index++) {
        pValue.Z(28);
      }
      return i;
    }

    public override int ClearResponseFields() {
      dateTime.q();
      macResponse.q();
      currentKeysA.q();
      currentKeysB.q();
      currentKeysIndicator = false;
      return base.ClearResponseFields();
    }

    /// <summary>
    /// Only type 56 is parsed here; all other types use the base parser.
    /// </summary>
    protected internal override int ParseResponseBody() {
      if (GetInteracTransactionType() != 56) {
        return base.ParseResponseBody();
      }

      int startIndex;

      TextBuffer workString;

      workString = new TextBuffer();

      workString.g(responsePayload.c());
      // At least 54 characters are needed, else 519. The positions 1, 2, 8, 16 and 22 pair with
      // widths 1, 6, 8, 6 and 32, and 22 + 32 = 54.
      if (workString.v() < 54) throw new EngineException(519, "Truncated Response.");

      responseStatus.v(workString.tV(1), 1);
      responseTime.v(workString.tV(2), 6);
      authorizedAmount.v(workString.tV(8), 8);
      responseAuthCode.v(workString.tV(16), 6);
      responseMessage.v(workString.tV(22), 32);

      startIndex = workString.tf(28);
      // Without a 28 after the fixed part there are no tokens, so parsing stops with the fixed
      // fields set.
      if (startIndex == -1) return 0;
      workString.tU(startIndex + 1);
      CsvSplitter resp = new CsvSplitter();
      byte[] delimiter = { 28, 29, 3 };
      resp.i(workString.S(), workString.v(), delimiter);
      resp.J(false);

      while (resp.u())      {
        /* Store the value of each FS element in its own callproperty or data member */
        ParseTokenData(resp.O());
      }

      return 0;
    }

    public override int ParseTokenData(string pValue) {
      TextBuffer crd;

      // Null or empty items are ignored. DT, MC, EK and CK are handled here; any other token goes
      // to the base class.
      if (pValue == null || pValue.Length == 0) return 0;
      crd = new TextBuffer();
      crd.g(pValue);

      if (crd.e("DT")) {
        return dateTime.g(crd.tV(2));
      }
      if (crd.e("MC")) {
        return macResponse.g(crd.tV(2));
      }
      if (crd.e("EK")) {
        // The response value replaces encryptedKey, so Amount() afterwards reports what the host
        // returned.
        encryptedKey = W(crd.tV(2));
        return 0;
      }
      if (crd.e("CK")) { /* Interac card current keys indicator token */
        crd.tU(2);
        // After the 2-character prefix, the data must be exactly 33 characters: 16 for key A, 16
        // for key B and one flag where '1' sets the indicator. Any other length throws 519.
        if (crd.v() != 33) throw new EngineException(519, "Current Keys Indicator Token data is invalid.");
        currentKeysA.v(crd.S(), 16);
        currentKeysB.v(crd.tV(16), 16);
        currentKeysIndicator = (crd.tm(32) == '1') ? true : false;
        return 0;
      }
      return base.ParseTokenData(pValue);
    }

    public void BuildRecord() {
      transactionRecord = new CanadianResponseRecord();
      transactionRecord.SetResponseDate(ResponseDate());
      transactionRecord.SetBatchTransactionCount(BatchTransactionCount());
      transactionRecord.SetResponseType(ResponseType());
      transactionRecord.SetResponseTime(ResponseTime());
      transactionRecord.SetCavvCode(ResponseCavvCode());
      transactionRecord.SetCvvResponseCode(CvvResponseCode());
      transactionRecord.SetBatchDetail(BatchDetail());
      transactionRecord.SetBatchHeader(BatchHeader());
      transactionRecord.SetCardCode(ResponseCardCode());
      transactionRecord.SetStatus(ResponseStatus());
      transactionRecord.SetMessage(ResponseMessage());
      transactionRecord.SetAuthorizedAmount(AuthorizedAmount());
      transactionRecord.SetAuthCode(ResponseAuthCode());

      // The Interac fields are mapped as DT to Time, MC to MacValue, keys A and B to MacKey and
      // PinKey, the CK flag to ForceKeyRequest, and BatchHeader to Trace.
      transactionRecord.SetTime(GetDateTime());
      transactionRecord.SetMacValue(GetMacField());
      transactionRecord.SetMacKey(GetCurrentKeysA());
      transactionRecord.SetPinKey(GetCurrentKeysB());
      transactionRecord.SetForceKeyRequest(GetCurrentKeysIndicator());
      transactionRecord.SetTrace(GetTransactionKeyData());
    }

    public CanadianResponseRecord GetRecord() {
      // The record is rebuilt on every call, so it reflects the latest response.
      BuildRecord();
      return transactionRecord;
    }

    protected internal override string ReadSetting(FieldReader pValue) {
      return base.ReadSetting(pValue);
    }

    #endregion

  }
#pragma warning restore 0168
#pragma warning restore 0184
}

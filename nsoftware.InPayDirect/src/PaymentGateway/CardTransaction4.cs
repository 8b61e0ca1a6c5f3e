/*
 * Holds the request and response state of one card transaction. It writes that state as a request
 * body of fields separated by byte 28 and tagged segments, and later reads the reply back into
 * response buffers. Callers fill fields through the setters or through ReadSetting, and
 * ValidateRequiredFields checks the amount, currency and card rules. OnBeforeSend runs
 * ClearResponseFields, WriteRequestBody (with WriteSecurityFlags) emits the record, and
 * OnTransactionResult splits the reply on bytes 28 and 27. BuildRequest and BuildDetailAggregate
 * copy the parsed values into ResponseData3 or FdmsDetailRequest objects, and ResetState returns
 * most fields to their starting values.
 */
using PaymentGateway;

namespace PaymentGateway {
  /// <summary>
  /// Most branching in the writer keys on three values read together: AuthorizationType,
  /// GetRequestType (1 or 2 means reversal) and GetCardEntryMode, which is recomputed from Card on
  /// every call.
  /// </summary>
  internal class CardTransaction4 : FdmsTransaction{

      /* class constructor */
      public CardTransaction4(object owner, object context) : base(owner, context) {
      }


      /********************************************************************
       * exported functions
       */
      public ResponseData3 BuildRequest() {
        // Reads only response-side buffers, so it returns what OnTransactionResult stored;
        // ClearResponseFields runs on those buffers before each send. The pairing is fixed here,
        // e.g. GetSequenceId feeds SetApprovalCode and GetResponseCashbackSign feeds SetBalance,
        // so changing which buffer OnTransactionResult fills changes the property it surfaces as.
        ResponseData3 response = new ResponseData3();
        response.SetReturnedAci(GetCardholderName());
        response.SetApprovalCode(GetSequenceId());
        response.SetAvsResult(GetResponseCode());
        response.SetCaptureFlag(IsCaptured());
        response.SetCommercialCard(GetCommercialIndicator());
        response.SetCvvResult(GetServiceFeeCode());
        response.SetDatawireStatus(GetReturnStatus());
        response.SetDatawireReturnCode(base.GetReturnCode());
        response.SetTransactionDate(GetCallbackReference());
        response.SetTransactionId(GetAuthorizationCode());
        response.SetValidationCode(GetResponseApprovalText());
        response.SetAuthorizedAmount(GetResponseAvsCode());
        response.SetBalance(GetResponseCashbackSign());
        response.SetBalanceCurrency(GetResponseBalanceCurrency());
        // Reads the field directly, which gives the same text GetResponseTerminalId returns.
        response.SetCardLevelResult(responseTerminalId.S());
        return response;
      }

      /// <summary>
      /// Card is the object that WriteRequestBody, GetCardEntryMode, ValidateRequiredFields and
      /// BuildDetailAggregate read account, track, expiry and cardholder data from.
      /// </summary>
      public CardData2 GetCard() {
        return Card;
      }

      /// <summary>
      /// The argument is stored unchecked, and the next ResetState calls ResetCardWith(true) on
      /// whichever object is stored here.
      /// </summary>
      public void SetCard(CardData2 card) {
        Card = card;
      }

      /// <summary>
      /// After ResetState this is -1, and the writer reads that as a request without a healthcare
      /// type: A048T and the partial-auth A068 need requestType &lt; 0, while the healthcare amount
      /// block needs requestType &gt;= 0.
      /// </summary>
      public int GetRequestType() {
        return this.requestType;
      }

      /// <summary>
      /// Values 1 and 2 make WriteRequestBody treat the request as a reversal, writing R014 and the
      /// ApprovalCode; 2 also adds R053 with the amount.
      /// </summary>
      public int SetRequestType(int type) {
        // The ternary reads as 0 <= type < 4, so -1 can only be restored by ResetState and never
        // set through here; e.g. 4 throws code 593.
        if (!(type < 0 ? false : type < 4)) throw new EngineException(593, "Invalid HC trans type");
        this.requestType = type;
        return 0;
      }

      public string GetReference() {
        return Reference.S();
      }

      public string GetModeIndicator() {
        return modeIndicator.S();
      }

      public string GetServiceCode() {
        return serviceCode.S();
      }

      public int GetTransactionType() {
        return transactionType;
      }

      public string GetTrack1Data() {
        return this.track1Data.S();
      }

      public string GetTrack2Data() {
        return track2Data.S();
      }

      /// <summary>
      /// Returns the TransactionAmount text. WriteRequestBody sends it as the amount field and
      /// inside R053, and BuildDetailAggregate uses it when ResponseAvsCode is empty.
      /// </summary>
      public string SubmitKeyUpdate() {
        return TransactionAmount.S();
      }

      /// <summary>
      /// Returns the cash-over amount; WriteRequestBody writes the cash-over block in the
      /// partial-auth A068 only when this has a positive D value and the entry mode is 4.
      /// </summary>
      public string SendRequest() {
        return cashOverAmount.S();
      }

      public string GetCurrencyCode() {
        return CurrencyCode.S();
      }

      public string GetDccIndicator() {
        return dccIndicator.S();
      }

      public string GetDccConversionRate() {
        return this.dccConversionRate.S();
      }

      public string GetDccTimeZone() {
        return this.dccTimeZone.S();
      }

      public string GetDccUsAmount() {
        return dccUsAmount.S();
      }

      /// <summary>
      /// Walks thirdPartyIds in index order and writes each entry into the shared tagBuffer. A
      /// comma goes before an entry only when tagBuffer.v() and D() of that entry are both
      /// positive, so no comma precedes the first entry. GetProcessingFlags reuses tagBuffer, so
      /// take this result before calling it.
      /// </summary>
      public string GetCommercialTags() {
        tagBuffer.q();
        for (int index = 0; index < thirdPartyIds.r(); index++) {
          if (tagBuffer.v() > 0 && ((IEngineAccess)this).D(thirdPartyIds.k(index)) > 0) tagBuffer.f(",");
          tagBuffer.f(thirdPartyIds.k(index));
        }
        return tagBuffer.S();
      }

      /// <summary>
      /// Same walk as GetCommercialTags but over processingFlagIds, and through the same tagBuffer,
      /// so the two results cannot be built at once.
      /// </summary>
      public string GetProcessingFlags() {
        tagBuffer.q();
        for (int index = 0; index < processingFlagIds.r(); index++) {
          if (tagBuffer.v() > 0 && ((IEngineAccess)this).D(processingFlagIds.k(index)) > 0) tagBuffer.f(",");
          tagBuffer.f(processingFlagIds.k(index));
        }
        return tagBuffer.S();
      }

      /// <summary>
      /// Platform 1 selects the id VNB004 and every other value selects VNB003 before the base
      /// handles the platform. Either way, any list set earlier through SetThirdPartyIds is
      /// replaced.
      /// </summary>
      public override int SetPlatform(int platform) {
        if (platform == 1) SetThirdPartyIds("VNB004"); else SetThirdPartyIds("VNB003");
        return base.SetPlatform(platform);
      }

      public int SetReference(string value) {
        return Reference.g(value);
      }

      public int SetTrack1Data(string value) {
        return this.track1Data.g(value);
      }

      public int SetTransactionAmount(string value) {
        // When D(value) is 0 the ternary yields true and the value is stored without checks, which
        // is what ResetState relies on when it passes "". Otherwise the text must pass
        // base.IsValidAccountNumber or code 593 is thrown.
        if (!(((IEngineAccess)this).D(value) == 0 ? false : !base.IsValidAccountNumber(value))) return TransactionAmount.g(value); else throw new EngineException(593, "TransactionAmount must be formatted as a positive integer with an implied decimal point.");
      }

      /// <summary>
      /// Goes through FieldWriter.W with 1, where SetServiceCode passes 2. SetTransactionType
      /// overwrites this with "Y", so an ACI value set before the transaction type is lost.
      /// </summary>
      public int SetModeIndicator(string value) {
        return FieldWriter.W(modeIndicator, value, 1);
      }

      public int SetServiceCode(string value) {
        return FieldWriter.W(serviceCode, value, 2);
      }

      /// <summary>
      /// Uses FieldWriter.B with 12 and 2, the same arguments SetDccUsAmount passes.
      /// </summary>
      public int SetCashOverAmount(string value) {
        return FieldWriter.B(cashOverAmount, value, 12, 2);
      }

      /// <summary>
      /// Despite its name, this stores into CurrencyCode; both the CurrencyCode setting in
      /// ReadSetting and ResetState write currency through it. ValidateRequiredFields later judges
      /// the stored text, and a non-empty value adds currency bits in WriteSecurityFlags and a
      /// currency trailer after the entry code.
      /// </summary>
      public int IsValidAccountNumber(string value) {
        return FieldWriter.B(CurrencyCode, value, 3, 2);
      }

      public int SetDccIndicator(string value) {
        // A value with D of 0 is not validated: dccIndicator.q() runs and its result is returned.
        if (((IEngineAccess)this).D(value) == 0) return dccIndicator.q();
        // The W result must fall in 1 through 4, e.g. a W result of 0 or 5 throws 593.
        // WriteRequestBody later compares the stored text against "1" and "3" to pick the
        // partial-auth flags.
        bool valid = ((IEngineAccess)this).W(value) > 0 && !(((IEngineAccess)this).W(value) > 4);
        if (!valid) throw new EngineException(593, "Invalid DCCIndicator value specified.");
        return FieldWriter.B(dccIndicator, value, 1, 2);
      }

      public int SetDccConversionRate(string value) {
        return FieldWriter.B(this.dccConversionRate, value, 13, 2);
      }

      public int SetDccTimeZone(string value) {
        TextBuffer buffer = new TextBuffer();
        buffer.g(value);
        // The check runs on a temporary copy, so a rejected value never reaches dccTimeZone.
        // Storage then passes 3 and 0 to FieldWriter.B, where the other DCC amount setters pass 2
        // as the last argument.
        if (!(buffer.e("-") ? true : buffer.e("+"))) throw new EngineException(593, "Invalid DCCTimeZone value specified.  Value must start with '-' or '+'.");
        return FieldWriter.B(dccTimeZone, value, 3, 0);
      }

      public int SetDccUsAmount(string value) {
        return FieldWriter.B(dccUsAmount, value, 12, 2);
      }

      public int SetTransactionType(int type) {
        // Throws code 503 rather than the 593 the other setters use. Each accepted type also
        // overwrites the mode indicator with "Y" and the service code: 0→"7", 1→"1", 2→"2", 3→"3".
        // ECI and ACI settings must therefore be applied after the transaction type.
        if (!(type < 0 ? false : type < 4)) throw new EngineException(503, "Invalid TransactionType.");
        transactionType = type;
        SetModeIndicator("Y");
        switch (transactionType) {
        case 0:
          SetServiceCode("7");
          break;
        case 1:
          SetServiceCode("1");
          break;
        case 2:
          SetServiceCode("2");
          break;
        case 3:
          SetServiceCode("3");
          break;
        }
        return 0;
      }

      public int SetTrack2Data(string value) {
        TextBuffer digits = new TextBuffer();
        // The raw value and " -" go to FieldWriter.D into a fresh buffer, and that result is
        // stored with 9 and 1, so GetTrack2Data returns the processed form rather than the input.
        FieldWriter.D(digits, value, " -");
        return FieldWriter.B(track2Data, digits.S(), 9, 1);
      }

      public int SetThirdPartyIds(string ids) {
        CsvSplitter splitter = new CsvSplitter();
        // Slot 0 always receives the first O() result after D(ids, ","). Slots 1 and 2 are filled
        // only while u() reports true, so no more than three entries are ever placed.
        // WriteRequestBody throws 593 when h(0) of this list is 0.
        thirdPartyIds.c();
        thirdPartyIds.D(3);
        splitter.D(ids, ",");
        thirdPartyIds.L(0, splitter.O());
        if (splitter.u()) {
          thirdPartyIds.L(1, splitter.O());
        }
        if (splitter.u()) {
          thirdPartyIds.L(2, splitter.O());
        }
        return 0;
      }

      public int SetProcessingFlagIds(string ids) {
        CsvSplitter splitter = new CsvSplitter();
        // Same three-slot fill as SetThirdPartyIds. ResetState repeats only the c() and D(3)
        // steps, leaving the slots unfilled.
        processingFlagIds.c();
        processingFlagIds.D(3);
        splitter.D(ids, ",");
        processingFlagIds.L(0, splitter.O());
        if (splitter.u()) {
          processingFlagIds.L(1, splitter.O());
        }
        if (splitter.u()) {
          processingFlagIds.L(2, splitter.O());
        }
        return 0;
      }

      public int GetCommercialIndicator() {
        // Holds 0 through 4 as mapped from the A048 response segment; ClearResponseFields sets it
        // back to 0.
        return commercialIndicator;
      }

      public bool IsCaptured() {
        // True only when W of the first reply field was 1. BuildDetailAggregate reports a warning,
        // but continues, when this is false.
        return IsCaptured2;
      }

      public string GetSequenceId() {
        return SequenceId.S();
      }

      public string GetCallbackReference() {
        return callbackReference.S();
      }

      public string GetResponseCode() {
        return responseCode.S();
      }

      public string GetCardholderName() {
        return CardholderName.S();
      }

      public string GetAuthorizationCode() {
        return authorizationCode.S();
      }

      public string GetResponseApprovalText() {
        return responseApprovalText.S();
      }

      public string GetServiceFeeCode() {
        return serviceFeeCode.S();
      }

      public string GetResponseAvsCode() {
        return ResponseAvsCode.S();
      }

      public string GetResponseTerminalId() {
        return responseTerminalId.S();
      }

      public string GetPosDataText() {
        return posDataText.S();
      }

      public string GetResponseCashbackSign() {
        return responseCashbackSign.S();
      }

      public string GetResponseBalanceCurrency() {
        return responseBalanceCurrency.S();
      }

      public override int ResetState() {
        // The base reset runs first so that the field defaults below are the last values written.
        base.ResetState();
        Card.ResetCardWith(true);
        // The default endpoint is reapplied on every reset, so a URL set earlier does not survive
        // ResetState.
        this.SetUrl("https://staging1.datawire.net/sd/");
        SetTrack1Data("");
        this.SetTrack2Data("");
        SetTransactionAmount("");
        // This call also sets the mode indicator to "Y" and the service code to "7" as a side
        // effect.
        SetTransactionType(0);
        SetModeIndicator("Y");
        // Sets the service code to "", but the second SetTransactionType(0) below sets it back to
        // "7".
        SetServiceCode("");
        SetIndustryType(0);
        SetCashOverAmount("");
        this.IsValidAccountNumber("");
        dccIndicator.q();
        this.dccConversionRate.q();
        this.dccTimeZone.q();
        dccUsAmount.q();
        // Repeats SetTransactionType(0) after SetServiceCode(""), so the service code ends as "7"
        // and the mode indicator as "Y".
        SetTransactionType(0);
        ClearResponseFields();
        // Matches the id SetPlatform picks for any platform other than 1.
        SetThirdPartyIds("VNB003");
        processingFlagIds.c();
        processingFlagIds.D(3);
        sendA0ds = true;
        PaymentIndicator.g(" ");
        PinCapability.g("2");
        TerminalLaneNumber.q();
        AvsData.q();
        TrackData.q();
        SkipTrack2 = false;
        CvvValue.q();
        // ReferenceNumber starts at "0". It is written only in A020 for entry modes 1 and 7; other
        // modes write a zero-filled field instead.
        ReferenceNumber.g("0");
        TerminalId.q();
        PinVerified = false;
        CardBrandCode = 0;
        // CustomerPresence is written in A020 only for entry mode 3, and other modes send a space.
        CustomerPresence = 1;
        BatchNumber.q();
        TraceNumber.q();
        InvoiceSequence.q();
        ReservedField.q();
        // SequenceNumber is sent as a two-digit field in A020 and also passed to SetStayDuration
        // in the detail aggregate.
        SequenceNumber = 1;
        AuthorizationType = 1;
        IsIncremental = false;
        ItemIndicator.q();
        ItemCode.q();
        TotalMedicalAmount.q();
        MedicalAmount4.q();
        MedicalAmount2.q();
        MedicalAmount3.q();
        MedicalAmount5.q();
        RequestField1.q();
        RequestField2.q();
        RequestField3.q();
        TrailingRecord.q();
        ApprovalCode.q();
        // The direct assignment bypasses SetRequestType's 0 to 3 range, which is the only way
        // requestType becomes -1.
        this.requestType = -1;
        return 0;
      }

      /********************************************************************
       * overriden protected functions
       */
      protected internal override string ReadSetting(FieldReader field) {
        // Each branch matches a setting name with field.c(name). When field.y() is true the
        // current value is returned; otherwise field.c() is handed to the setter and "" is
        // returned. Names not matched here fall through to base.ReadSetting.
        if (field.c("ECI")) {
          if (field.y()) return GetServiceCode();
          SetServiceCode(field.c());
          return "";
        }
        if (field.c("ACI")) {
          if (field.y()) return GetModeIndicator();
          SetModeIndicator(field.c());
          return "";
        }
        // The getter used here is SendRequest, which returns the cash-over amount.
        if (field.c("CashOverAmount")) {
          if (field.y()) return SendRequest();
          SetCashOverAmount(field.c());
          return "";
        }
        if (field.c("CurrencyCode")) {
          if (field.y()) return this.GetCurrencyCode();
          // The CurrencyCode setting is stored through IsValidAccountNumber.
          this.IsValidAccountNumber(field.c());
          return "";
        }
        if (field.c("DCCIndicator")) {
          if (field.y()) return GetDccIndicator();
          SetDccIndicator(field.c());
          return "";
        }
        if (field.c("DCCConversionRate")) {
          if (field.y()) return GetDccConversionRate();
          SetDccConversionRate(field.c());
          return "";
        }
        if (field.c("DCCTimeZone")) {
          if (field.y()) return GetDccTimeZone();
          SetDccTimeZone(field.c());
          return "";
        }
        if (field.c("DCCUSAmount")) {
          if (field.y()) return GetDccUsAmount();
          this.SetDccUsAmount(field.c());
          return "";
        }
        if (field.c("POSData")) {
          // POSData, ResponseBalanceCurrency, ResponseCashOverAmount and ResponseA0DS only return
          // values; a write to them falls through to base.ReadSetting.
          if (field.y()) return GetPosDataText();
        } else if (field.c("SendA0DS")) {
          // Returns the literal text "True" or "False", while writes take field.I().
          if (field.y()) return sendA0ds ? "True" : "False";
          sendA0ds = field.I();
          return "";
        } else if (field.c("ResponseBalanceCurrency")) {
          if (field.y()) return responseBalanceCurrency.S();
        } else if (field.c("ResponseCashOverAmount")) {
          if (field.y()) return responseCashOverAmount.S();
        } else if (field.c("ResponseA0DS")) {
          if (field.y()) return responseA0ds.S();
        } else if (field.c("PINCapability")) {
          if (field.y()) return PinCapability.S();
          // Stored without any check, and WriteRequestBody sends it as the PIN capability field.
          PinCapability.g(field.c());
          return "";
        } else if (field.c("TerminalLaneNumber")) {
          if (field.y()) return TerminalLaneNumber.S();
          // Writes need a D value of exactly 8, e.g. a 7-character value throws 593.
          // WriteRequestBody checks again with code 501 for values that reach it another way.
          if (((IEngineAccess)this).D(field.c()) != 8) throw new EngineException(593, "TerminalLaneNumber must be 8 characters.");
          TerminalLaneNumber.g(field.c());
          return "";
        }
        return base.ReadSetting(field);
      }

      public virtual string BuildDetailAggregate() {
        // Builds the detail record from both the response fields and the request-side buffers, so
        // it is meaningful only after OnTransactionResult has run.
        if (!IsCaptured()) {
          // ReportError is used instead of throwing, so the aggregate is still produced.
          ReportError(new EngineException(593, "Warning: You are generating a detail aggregate for a transaction not marked for capture."));
        }
        System.DateTime now = System.DateTime.Now;
        // Two-digit year, e.g. 2007 gives 7 and 2025 gives 25.
        int year = now.Year%100;
        TextBuffer transactionDate = new TextBuffer();
        transactionDate.g(GetCallbackReference());
        // Only a date whose v() is 4 gets the year appended. For years below 10 a '0' is passed to
        // D first, so 2007 hands over the year with a leading zero.
        if (transactionDate.v() == 4) {
          if (year < 10) {
            transactionDate.D('0');
          }
          transactionDate.y(year);
        }
        // detailAggregate is reused across calls, and its q() runs before the new write.
        detailAggregate.q();
        FdmsDetailRequest detail = new FdmsDetailRequest();
        // ResponseAvsCode is what OnTransactionResult fills from A053 or R053, so a response-side
        // amount takes priority over the requested TransactionAmount.
        if (ResponseAvsCode.v() > 0) {
          detail.SetAuthorizedAmount(ResponseAvsCode.S());
        } else {
          detail.SetAuthorizedAmount(SubmitKeyUpdate());
        }
        detail.LoadFromInput(Card);
        detail.SetDirectMarketingType(this.GetTransactionType());
        detail.SetEci(GetServiceCode());
        detail.SetGratuity("");
        detail.SetIndustryType(GetIndustryType());
        detail.SetInstallmentCount(0);
        detail.SetInstallmentNumber(0);
        detail.SetPurchaseIdentifier(GetReference());
        detail.SetResponseAci(GetCardholderName());
        detail.SetResponseApprovalCode(GetSequenceId());
        detail.SetResponseAvs(GetResponseCode());
        // Settlement and total authorized amounts are both copied from whichever amount was chosen
        // above.
        detail.SetSettlementAmount(detail.GetAuthorizedAmount());
        detail.SetTotalAuthorizedAmount(detail.GetAuthorizedAmount());
        detail.SetTransactionDate(transactionDate.S());
        detail.SetTransactionId(GetAuthorizationCode());
        detail.SetTransactionTime(transactionTime.S());
        detail.SetTransArmorMode(transArmor.W());
        detail.SetTransArmorToken(transArmor.a());
        detail.SetTransArmorProviderId(transArmor.M());
        detail.SetValidationCode(GetResponseApprovalText());
        // The detail always gets transaction type 0, while the real transaction type goes to
        // SetDirectMarketingType.
        detail.SetTransactionType(0);
        detail.SetCardLevelResults(GetResponseTerminalId());
        detail.SetPosData(GetPosDataText());
        detail.SetMsdi(CommercialCardType.S());
        detail.SetCurrencyCode(CurrencyCode.S());
        detail.SetDccIndicator(dccIndicator.S());
        detail.SetDccConversionRate(this.dccConversionRate.S());
        detail.SetDccTimeZone(this.dccTimeZone.S());
        detail.SetDccUsAmount(dccUsAmount.S());
        // These request-side buffers are the ones WriteRequestBody emits in A020, passed on as
        // paired here, e.g. AvsData goes to SetArrivalDate and TraceNumber to SetRoomNumber.
        detail.SetArrivalDate(AvsData.S());
        detail.SetCardholderName(TrackData.S());
        detail.SetDepartureDate(CvvValue.S());
        detail.SetExtraCharges(ReferenceNumber.S());
        detail.SetInvoiceNumber(TerminalId.S());
        detail.SetNoShow(PinVerified);
        detail.SetPrestigiousIndicator(CardBrandCode);
        detail.SetProgramIndicator(CustomerPresence);
        detail.SetReferenceNumber(BatchNumber.S());
        detail.SetRoomNumber(TraceNumber.S());
        detail.SetRoomRate(InvoiceSequence.S());
        detail.SetStayDuration(SequenceNumber);
        detail.WriteDetailAggregate(detailAggregate);
        return detailAggregate.S();
      }

      public int ClearResponseFields() {
        // Runs from OnBeforeSend and ResetState, so values from an earlier reply never mix with a
        // new one. responseA0ds is not reset here and keeps the last A0DS text.
        commercialIndicator = 0;
        IsCaptured2 = false;
        SequenceId.q();
        callbackReference.q();
        responseCode.q();
        CardholderName.q();
        authorizationCode.q();
        responseApprovalText.q();
        serviceFeeCode.q();
        ResponseAvsCode.q();
        ((IMerchantSettings)this).ReturnStatus.q();
        transactionTime.q();
        responseTerminalId.q();
        posDataText.q();
        responseCashbackSign.q();
        responseBalanceCurrency.q();
        responseCashOverAmount.q();
        CommercialCardType.q();
        // The transArmor r and t calls with "" are skipped when base.tokenSent is true; k(false)
        // runs in every case.
        if (!base.tokenSent) {
          transArmor.r("");
          transArmor.t("");
        }
        transArmor.k(false);
        return 0;
      }

      public override int ValidateRequiredFields() {
        // For AuthorizationType 4 or 5 the first clause is true and the check passes. For any
        // other type, TransactionAmount.h() must be non-zero.
        bool valid = !(AuthorizationType != 5 && AuthorizationType != 4) || TransactionAmount.h() != 0;
        if (!valid) throw new EngineException(593, "You must set a TransactionAmount.");
        // A CurrencyCode.v() of 0 or 3 passes outright, and any other v() passes only when
        // FieldWriter.Z accepts the text.
        valid = !(CurrencyCode.v() != 0 && CurrencyCode.v() != 3) || FieldWriter.Z(CurrencyCode.S());
        if (!valid) throw new EngineException(593, "If specifdied, the Currency Code must be three numeric digits.");
        // AuthorizationType 4 is the type the messages call AVSAndCVVOnly. It requires
        // Card.IsCardPresent() and an amount whose h() is not above 0.
        valid = AuthorizationType != 4 || Card.IsCardPresent();
        if (!valid) throw new EngineException(593, "Card data for AVSAndCVVOnly transactions must be manually keyed.");
        valid = AuthorizationType != 4 || !(TransactionAmount.h() > 0);
        if (!valid) throw new EngineException(593, "AVSAndCVVOnly transactions require a TransactionAmount of 0.");
        return base.ValidateRequiredFields();
      }

      public int WriteSecurityFlags(RecordWriter2 writer) {
        // Starts from fixed byte values and ORs in bits by rule. Four bytes are written, or eight
        // when extended is set.
        byte flags1 = 64;
        byte flags2 = 64;
        byte flags3 = 72;
        byte flags4 = 78;
        byte flags5 = 64;
        byte flags6 = 64;
        byte flags7 = 64;
        byte flags8 = 64;
        bool extended = false;
        // For example, card present, transArmor.W() not 1, a non-zero amount and AuthorizationType
        // 1 give flags1 = 64|32|8|4 = 108. The bytes written are then 108, 64, 72, 78.
        if (AuthorizationType == 4 || TransactionAmount.h() != 0 || AuthorizationType == 5) flags1 |= 32;
        if (Card.IsCardPresent() || GetRequestType() == 1 || GetRequestType() == 2) {
          // A transArmor.W() of 1 suppresses bit 8 here and bit 16 in the branch below.
          if (transArmor.W() != 1) flags1 |= 8;
          flags1 |= 4;
          // Track data turns on the extended form: flags4 becomes 79 and flags6 becomes 72.
          if (AuthorizationType != 5 && (this.track1Data.v() > 0 || track2Data.v() > 0)) {
            extended = true;
            flags4 |= 1;
            flags6 |= 8;
          }
        } else {
          if (transArmor.W() != 1) flags1 |= 16;
        }
        if (AuthorizationType != 5) {
          // A currency code also sets extended, with flags4 becoming 79 and flags7 becoming 96.
          if (CurrencyCode.v() > 0) {
            extended = true;
            flags4 |= 1;
            flags7 |= 32;
          }
          if (GetRequestType() == 1 || GetRequestType() == 2) {
            // Reversals change flags3 from 72 to 72|68 = 76.
            flags3 |= 68;
          }
        }
        writer.Z(flags1);
        writer.Z(flags2);
        writer.Z(flags3);
        writer.Z(flags4);
        if (extended) {
          writer.Z(flags5);
          writer.Z(flags6);
          writer.Z(flags7);
          writer.Z(flags8);
        }
        return 0;
      }

      public override int WriteRequestBody(RecordWriter2 writer) {
        // Industry type 4 switches the leading byte to 'M' and the second byte after
        // AuthorizationType to '2'.
        bool directMarketing = GetIndustryType() == 4;
        bool reversal = GetRequestType() == 1 || GetRequestType() == 2;
        FieldWriter.v(writer, directMarketing ? 'M' : 'E');
        FieldWriter.B(writer, ".");
        FieldWriter.a(writer, GetMerchantNumber(), 12);
        FieldWriter.Y(writer, base.GetTerminalId(), 6);
        // Byte 28 is written between fields throughout; the order of these writes is the record
        // layout, so moving a call shifts every field after it.
        FieldWriter.E(writer, 28);
        WriteSecurityFlags(writer);
        FieldWriter.E(writer, 28);
        FieldWriter.O(writer, AuthorizationType, 1);
        FieldWriter.v(writer, directMarketing ? '2' : '1');
        FieldWriter.E(writer, 28);
        // AuthorizationType 5 sends the fixed "000" instead of the amount text.
        FieldWriter.B(writer, AuthorizationType == 5 ? "000" : SubmitKeyUpdate());
        FieldWriter.E(writer, 28);
        // Three card layouts are used. With a card present and transArmor.W() of 1 only the expiry
        // goes out; when W is not 1 the account number and expiry are sent, or the Track1 text for
        // a non-reversal without a card present. A W of 1 without a card present writes nothing
        // here.
        if (Card.IsCardPresent() && transArmor.W() == 1) {
          FieldWriter.O(writer, Card.ExpirationMonth(), 2);
          // For example, an expiration year of 2027 gives 27. The reversal path below uses % 100
          // on the parsed year instead.
          FieldWriter.O(writer, Card.ExpirationYear()%2000, 2);
          FieldWriter.E(writer, 28);
        } else if (transArmor.W() != 1) {
          if (Card.IsCardPresent()) {
            FieldWriter.B(writer, Card.AccountNumber());
            FieldWriter.E(writer, 28);
            FieldWriter.O(writer, Card.ExpirationMonth(), 2);
            FieldWriter.O(writer, Card.ExpirationYear()%2000, 2);
          } else if (GetRequestType() == 1 || GetRequestType() == 2) {
            TextBuffer account = new TextBuffer();
            TextBuffer expYear = new TextBuffer();
            TextBuffer expMonth = new TextBuffer();
            // A reversal without a card present takes account and expiry from ParseTrackData over
            // Card.Track1().
            ParseTrackData(account, expYear, expMonth, Card.Track1());
            writer.r(account.S());
            writer.Z(28);
            FieldWriter.O(writer, expMonth.h(), 2);
            FieldWriter.O(writer, expYear.h()%100, 2);
          } else {
            FieldWriter.B(writer, Card.Track1());
          }
          FieldWriter.E(writer, 28);
        }
        // PaymentIndicator is rewritten to " " when empty, so the stored field changes as a side
        // effect.
        if (PaymentIndicator.v() == 0) PaymentIndicator.g(" ");
        if (AuthorizationType != 5) {
          if (reversal) {
            // Entry modes 4, 5, 6 and 9 share a short form throughout the writer: the tag plus a
            // space, 33 blank positions and a final 12-character field.
            if (GetCardEntryMode() == 4 || GetCardEntryMode() == 6 || GetCardEntryMode() == 5 || GetCardEntryMode() == 9) {
              writer.r("R014 ");
              FieldWriter.Y(writer, "", 33);
              FieldWriter.L(writer, TrailingRecord, 12);
            } else {
              FieldWriter.B(writer, "R014");
              FieldWriter.Y(writer, GetModeIndicator(), 1);
              FieldWriter.a(writer, RequestField1, 15);
              FieldWriter.a(writer, RequestField2, 4);
              FieldWriter.a(writer, PaymentIndicator, 1);
              writer.f(' ');
              // Entry mode 2 sends 12 blanks where other modes send RequestField3.
              if (GetCardEntryMode() == 2) {
                FieldWriter.Y(writer, "", 12);
              } else {
                FieldWriter.L(writer, RequestField3, 12);
              }
              FieldWriter.L(writer, TrailingRecord, 12);
            }
          } else if (IsIncremental) {
            // Incremental requests write I014 for entry modes 1 and 7 and M014 for mode 2; any
            // other mode writes no segment here.
            if (GetCardEntryMode() == 1 || GetCardEntryMode() == 7) {
              writer.r("I014");
              FieldWriter.Y(writer, GetModeIndicator(), 1);
              FieldWriter.Y(writer, ItemIndicator.S(), 15);
              FieldWriter.Y(writer, ItemCode.S(), 4);
              FieldWriter.a(writer, PaymentIndicator, 1);
              writer.f(' ');
              FieldWriter.a(writer, "0", 12);
              FieldWriter.a(writer, "0", 12);
            }
            if (GetCardEntryMode() == 2) {
              writer.r("M014");
              FieldWriter.Y(writer, "I", 1);
              FieldWriter.Y(writer, ItemIndicator.S(), 15);
              FieldWriter.Y(writer, ItemCode.S(), 4);
              FieldWriter.a(writer, PaymentIndicator, 1);
              FieldWriter.a(writer, "0", 13);
              FieldWriter.a(writer, "0", 12);
            }
          } else {
            if (GetCardEntryMode() == 4 || GetCardEntryMode() == 6 || GetCardEntryMode() == 5 || GetCardEntryMode() == 9) {
              writer.r("A014 ");
              FieldWriter.Y(writer, "", 33);
              FieldWriter.a(writer, "0", 12);
            } else {
              FieldWriter.B(writer, "A014");
              // The mode indicator position is "X" for entry mode 3. For mode 2 it is "P" or the
              // mode indicator under industry 5 when a card is present, and otherwise a space. All
              // other modes send the stored mode indicator.
              if (GetCardEntryMode() == 3) {
                FieldWriter.Y(writer, "X", 1);
              } else if (GetCardEntryMode() == 2) {
                if (GetIndustryType() == 5) {
                  FieldWriter.Y(writer, Card.IsCardPresent() ? "P" : GetModeIndicator(), 1);
                } else {
                  FieldWriter.Y(writer, " ", 1);
                }
              } else {
                FieldWriter.Y(writer, GetModeIndicator(), 1);
              }
              FieldWriter.Y(writer, "", 15);
              FieldWriter.Y(writer, "", 4);
              FieldWriter.a(writer, PaymentIndicator, 1);
              writer.f(' ');
              if (GetCardEntryMode() == 2 || GetCardEntryMode() == 3) {
                FieldWriter.Y(writer, "", 12);
              } else {
                FieldWriter.a(writer, "0", 12);
              }
              FieldWriter.a(writer, "0", 12);
            }
          }
        }
        // AuthorizationType 5 writes only A068 with '1' and skips every segment in the else
        // branch.
        if (AuthorizationType == 5) {
          writer.r("A068");
          writer.f('1');
        } else {
          // Unless SkipTrack2 is set, TrackData is reset and may be rebuilt from Track1 below;
          // with SkipTrack2 the caller's TrackData is sent as is.
          if (!SkipTrack2) TrackData.q();
          // A020 goes out only for industry type 5 outside entry modes 4, 5, 6 and 9. Incremental
          // requests label it I020.
          if ((GetIndustryType() == 5 && GetCardEntryMode() != 4 && GetCardEntryMode() != 5 && GetCardEntryMode() != 6) && GetCardEntryMode() != 9) {
            if (IsIncremental) FieldWriter.B(writer, "I020"); else FieldWriter.B(writer, "A020");
            FieldWriter.L(writer, TerminalId.S(), 12, ' ', 1);
            FieldWriter.L(writer, TraceNumber.S(), 6, ' ', 1);
            FieldWriter.L(writer, BatchNumber.S(), 9, ' ', 1);
            if (GetCardEntryMode() == 3) FieldWriter.O(writer, CustomerPresence, 1); else FieldWriter.v(writer, ' ');
            FieldWriter.L(writer, AvsData.S(), 4, '0', 2);
            FieldWriter.L(writer, CvvValue.S(), 4, '0', 2);
            FieldWriter.L(writer, InvoiceSequence.S(), 4, '0', 2);
            // Track1 is loaded into TrackData. When Z('^') and ty('^') are both positive, o(first
            // + 1, last) is applied. Each position failing FieldWriter.nL is then rebuilt with " "
            // at that position before the 26-character write.
            if (!SkipTrack2 && Card.HasTrack1Data()) {
              TrackData.g(Card.Track1());
              int firstSeparator = TrackData.Z('^');
              int lastSeparator = TrackData.ty('^');
              if (firstSeparator > 0 && lastSeparator > 0) TrackData.o(firstSeparator + 1, lastSeparator);
              for (int position = 0; position < TrackData.v(); position++) {
                if (!FieldWriter.nL(TrackData.tm(position))) {
                  TextBuffer cleaned = new TextBuffer();
                  cleaned.g(TrackData.S());
                  cleaned.o(0, position);
                  cleaned.f(" ");
                  cleaned.f(TrackData.tV(position + 1));
                  TrackData.g(cleaned.S());
                }
              }
            }
            FieldWriter.L(writer, TrackData.S(), 26, ' ', 1);
            FieldWriter.O(writer, SequenceNumber, 2);
            // CardBrandCode 1, 2 and 3 give "D", "B" and "S". Any other value, 0 included, gives a
            // space.
            switch (CardBrandCode) {
            case 1:
              FieldWriter.B(writer, "D");
              break;
            case 2:
              FieldWriter.B(writer, "B");
              break;
            case 3:
              FieldWriter.B(writer, "S");
              break;
            case 0:
            default:
              FieldWriter.B(writer, " ");
              break;
            }
            if (GetCardEntryMode() == 1 || GetCardEntryMode() == 7) {
              FieldWriter.L(writer, ReferenceNumber, 6, ' ', 1);
              FieldWriter.O(writer, PinVerified ? 1 : 0, 1);
            } else {
              FieldWriter.L(writer, "", 6, '0', 1);
              FieldWriter.O(writer, 0, 1);
            }
          }
          // A048T is written only for a non-incremental, entry mode 1, non-industry-2 request with
          // no healthcare type.
          if (!IsIncremental && GetCardEntryMode() == 1 && GetIndustryType() != 2 && this.requestType < 0) {
            writer.r("A048T");
          }
          // A049 needs a non-incremental request plus either a present card whose CardholderName
          // has a positive D, or industry 4 outside entry modes 2 and 3.
          if (((Card.IsCardPresent() && ((IEngineAccess)this).D(Card.CardholderName()) > 0) || (GetIndustryType() == 4 && GetCardEntryMode() != 2 && GetCardEntryMode() != 3)) && !IsIncremental) {
            FieldWriter.B(writer, "A049");
            writer.r(FieldWriter.nm(Card.CvvPresence()));
            FieldWriter.L(writer, Card.CardholderName(), 4, ' ', 2);
          }
          if (reversal && GetRequestType() == 2) {
            writer.r("R053");
            FieldWriter.a(writer, SubmitKeyUpdate(), 12);
          }
          if (!IsIncremental && GetIndustryType() == 4 && this.GetTransactionType() != 1) {
            // An empty service code is set to "7" in the field itself, so the default persists
            // after this call.
            if (serviceCode.v() == 0) serviceCode.g("7");
            FieldWriter.B(writer, "A060");
            FieldWriter.a(writer, GetServiceCode(), 2);
          }
          // Partial-auth A068 is written only for non-incremental requests with partial auths
          // allowed and no healthcare type. It is skipped for an AuthorizationType 4 request whose
          // amount h() is at most 0.
          if (!IsIncremental && this.GetAllowPartialAuths() && this.requestType < 0 && !(AuthorizationType == 4 && TransactionAmount.h() <= 0)) {
            writer.r("A068");
            writer.f('2');
            // A DCC indicator of "1" or "3" sends "00"; anything else, empty included, sends "11".
            if (CompareText(GetDccIndicator(), "1") == 0 || CompareText(GetDccIndicator(), "3") == 0) {
              writer.f('0');
              writer.f('0');
            } else {
              writer.f('1');
              writer.f('1');
            }
            if (GetCardEntryMode() == 4 && ((IEngineAccess)this).D(SendRequest()) > 0) {
              // With no currency code the block falls back to "840".
              string currency = CurrencyCode.v() > 0 ? CurrencyCode.S() : "840";
              writer.r("        ");
              writer.a(1);
              writer.r("30");
              writer.r("40");
              writer.r(currency);
              writer.f('C');
              FieldWriter.a(writer, SendRequest(), 12);
            }
          }
          // The healthcare amount block is written for a request type of 0 to 3 on a non-reversal,
          // that is types 0 and 3.
          if (this.requestType >= 0 && !reversal && !(AuthorizationType == 4 && TransactionAmount.h() <= 0)) {
            if (TotalMedicalAmount.v() == 0) throw new EngineException(593, "You must set the TotalMedicalAmount when sending Healthcare transactions. (Use 0 for an empty amount).");
            // The count starts at 1 for the required total and adds one per non-empty extra
            // amount. For example, a total plus MedicalAmount2 and MedicalAmount4 gives 3.
            int amountCount = 1;
            if (MedicalAmount2.v() > 0) amountCount++;
            if (MedicalAmount3.v() > 0) amountCount++;
            if (MedicalAmount4.v() > 0) amountCount++;
            if (MedicalAmount5.v() > 0) amountCount++;
            writer.r("A068");
            writer.f('2');
            writer.f('1');
            writer.f('1');
            writer.r("        ");
            writer.a(amountCount);
            string currency = CurrencyCode.v() > 0 ? CurrencyCode.S() : "840";
            // Slots map to fixed type codes: the total gets 4S, then MedicalAmount2, 3, 4 and 5
            // get 4U, 4V, 4W and 4X. Empty amounts are skipped after t().
            for (int slot = 0; slot < 5; slot++) {
              TextBuffer amount = new TextBuffer();
              string amountType = "";
              switch (slot) {
              case 0:
                amount.g(TotalMedicalAmount.S());
                amountType = "4S";
                break;
              case 1:
                amount.g(MedicalAmount2.S());
                amountType = "4U";
                break;
              case 2:
                amount.g(MedicalAmount3.S());
                amountType = "4V";
                break;
              case 3:
                amount.g(MedicalAmount4.S());
                amountType = "4W";
                break;
              case 4:
                amount.g(MedicalAmount5.S());
                amountType = "4X";
                break;
              }
              amount.t();
              if (amount.v() == 0 || ((IEngineAccess)this).D(amountType) == 0) continue;
              writer.r("00");
              writer.r(amountType);
              writer.r(currency);
              // A leading '-' writes 'D' and applies tU(1) before the 12-character amount;
              // otherwise 'C' is written.
              if (amount.tm(0) == '-') {
                writer.f('D');
                amount.tU(1);
              } else {
                writer.f('C');
              }
              FieldWriter.L(writer, amount, 12);
            }
          }
          if (!IsIncremental && !reversal) {
            // Every non-incremental, non-reversal request needs slot 0 of thirdPartyIds, which
            // ResetState and SetPlatform fill.
            if (thirdPartyIds.h(0) == 0) throw new EngineException(593, "You must set the TPPID property.");
            WriteVisaDataFields(writer, processingFlagIds, thirdPartyIds, GetCardEntryMode());
          }
          // A0VI000 goes with entry modes 1 and 7 on plain requests. Otherwise A0DS000 is sent for
          // modes 4, 5, 6 and 9, but only while sendA0ds is true.
          if ((GetCardEntryMode() == 1 || GetCardEntryMode() == 7) && !IsIncremental && !reversal) {
            writer.r("A0VI000");
          } else if (sendA0ds && (GetCardEntryMode() == 4 || GetCardEntryMode() == 5 || GetCardEntryMode() == 6 || GetCardEntryMode() == 9)) {
            writer.r("A0DS000");
          }
        }
        // With a transArmor mode of 1 or 2, reversals call LL. A stored token with positive D
        // calls Lh. Otherwise a token source is chosen: account number as type 0, then Track1 as
        // type 1, then type 2. With none available, code 532 is thrown.
        if (transArmor.W() == 1 || transArmor.W() == 2) {
          if (reversal) {
            transArmor.LL(writer);
          } else if (((IEngineAccess)this).D(transArmor.a()) > 0) {
            transArmor.Lh(writer);
          } else {
            TextBuffer tokenSource = new TextBuffer();
            int sourceType;
            if (Card.IsCardPresent()) {
              tokenSource.g(Card.AccountNumber());
              sourceType = 0;
            } else if (Card.HasTrack1Data()) {
              tokenSource.g(Card.Track1());
              sourceType = 1;
            } else if (Card.HasTrack2Data()) {
              tokenSource.g(Card.Track1());
              sourceType = 2;
            } else {
              throw new EngineException(532, "Invalid Authorization Type.");
            }
            transArmor.a(writer, sourceType, tokenSource.S(), base.GetTerminalId());
          }
        }
        if (AuthorizationType == 5) {
          FieldWriter.E(writer, 28);
        } else {
          // Lane data goes out as an A0SD segment wrapping "LN" and the lane value, only for entry
          // mode 2 outside industry 4 on non-reversals.
          if (GetIndustryType() != 4 && GetCardEntryMode() == 2 && TerminalLaneNumber.v() > 0 && !reversal) {
            if (TerminalLaneNumber.v() != 8) throw new EngineException(501, "TerminalLaneNumber must be 8 characters.");
            RecordWriter2 laneData = new RecordWriter2();
            FieldWriter.Q(laneData, "LN", TerminalLaneNumber.S());
            FieldWriter.Q(writer, "A0SD", laneData.c());
          }
          FieldWriter.E(writer, 28);
          if (reversal) {
            // A leading "AP" or "AL" is passed through tU(2) on the stored ApprovalCode itself.
            // The remaining v() must then be 1 to 8, or code 501 is thrown.
            if (ApprovalCode.e("AP") || ApprovalCode.e("AL")) {
              ApprovalCode.tU(2);
            }
            if (ApprovalCode.v() == 0) throw new EngineException(501, "You must supply an ApprovalCode for reversal transactions.");
            if (ApprovalCode.v() > 8) throw new EngineException(501, "Max length for the ApprovalCode is 8 characters.");
            writer.r(ApprovalCode.S());
            writer.Z(28);
          }
        }
        FieldWriter.B(writer, FieldWriter.nY(Card.EntryDataSource()));
        FieldWriter.E(writer, 28);
        FieldWriter.B(writer, PinCapability.S());
        FieldWriter.E(writer, 28);
        // Defaults to "00". An AVSAndCVVOnly request with zero amount gives "51". Industry 4 gives
        // "04" for transaction types 2 and 3, "59" for type 0 under entry modes 1, 7, 2 or 3, and
        // "08" otherwise. A present card under mode 1 or 7 with track data gives "71".
        string entryCode = "00";
        if (AuthorizationType == 4 && TransactionAmount.h() == 0) {
          entryCode = "51";
        } else if (GetIndustryType() == 4) {
          if (this.GetTransactionType() == 2 || this.GetTransactionType() == 3) entryCode = "04";
          else if (this.GetTransactionType() == 0 && (GetCardEntryMode() == 1 || GetCardEntryMode() == 7 || GetCardEntryMode() == 2 || GetCardEntryMode() == 3)) entryCode = "59";
          else entryCode = "08";
        } else if (Card.IsCardPresent()) {
          if (GetIndustryType() == 5) entryCode = "00";
          else if (GetCardEntryMode() == 4 || GetCardEntryMode() == 6 || GetCardEntryMode() == 5 || GetCardEntryMode() == 9) entryCode = "00";
          else if ((GetCardEntryMode() == 1 || GetCardEntryMode() == 7) && (track2Data.v() > 0 || this.track1Data.v() > 0)) entryCode = "71";
        }
        FieldWriter.B(writer, entryCode);
        // The track trailer writes track2Data in 9 positions followed by track1Data in 20
        // positions.
        if (Card.IsCardPresent() && (this.track1Data.v() > 0 || track2Data.v() > 0)) {
          writer.Z(28);
          FieldWriter.Y(writer, this.GetTrack2Data(), 9);
          FieldWriter.Y(writer, GetTrack1Data(), 20);
        }
        if (AuthorizationType != 5 && CurrencyCode.v() > 0) {
          writer.Z(28);
          FieldWriter.Y(writer, this.GetCurrencyCode(), 3);
        }
        return 0;
      }

      protected internal override int OnBeforeSend() {
        // Response fields are reset before the base send runs, so a failed send leaves no stale
        // reply data.
        ClearResponseFields();
        return base.OnBeforeSend();
      }

      public override int OnTransactionResult(string response) {
        ((IMerchantSettings)this).Response.h(response);
        CsvSplitter splitter = new CsvSplitter();
        byte[] separators = new byte[2];
        separators[0] = 28;
        separators[1] = 27;
        splitter.b(response, separators);
        // The first fields are read with J(false) and the tagged segments after J(true).
        splitter.J(false);
        IsCaptured2 = ((IEngineAccess)this).W(splitter.O()) == 1;
        // AuthorizationType 4 replies do not have SequenceId and callbackReference read, so the
        // second field goes to responseCode.
        if (AuthorizationType != 4) {
          SequenceId.g(splitter.O());
          callbackReference.g(splitter.O());
        }
        responseCode.g(splitter.O());
        splitter.J(true);
        TextBuffer tag = new TextBuffer();
        TextBuffer reportedTime = new TextBuffer();
        while (splitter.u()) {
          tag.g(splitter.O());
          // Fixed offsets are used: 4 (width 1) to CardholderName, 5 (15) to authorizationCode, 20
          // (4) to responseApprovalText and 24 (1) to CommercialCardType. Under entry mode 3,
          // offset 26 (12) also goes to posDataText.
          if (tag.e("A014") || tag.e("R014") || tag.e("I014")) {
            CardholderName.v(tag.tV(4), 1);
            authorizationCode.v(tag.tV(5), 15);
            responseApprovalText.v(tag.tV(20), 4);
            CommercialCardType.v(tag.tV(24), 1);
            if (GetCardEntryMode() == 3) {
              posDataText.v(tag.tV(26), 12);
            }
          } else if (tag.e("A048")) {
            // The character after the tag maps to commercialIndicator: byte 28, space or 'N' give
            // 0, 'S' gives 1, 'R' 2, 'B' 3 and 'T' 4. Anything else is reported and also stored as
            // 4.
            switch (tag.tm(4)) {
            case '\u001C':
            case ' ':
            case 'N':
              commercialIndicator = 0;
              break;
            case 'B':
              commercialIndicator = 3;
              break;
            case 'R':
              commercialIndicator = 2;
              break;
            case 'S':
              commercialIndicator = 1;
              break;
            case 'T':
              commercialIndicator = 4;
              break;
            default:
              ReportError(new EngineException(519, "Invalid Commercial Card Indicator returned in response."));
              commercialIndicator = 4;
              break;
            }
          } else if (tag.e("A049")) {
            serviceFeeCode.v(tag.tV(4), 1);
          } else if (tag.e("A053") || tag.e("R053")) {
            // The text from offset 6 becomes ResponseAvsCode, which BuildDetailAggregate prefers
            // as the authorized amount.
            ResponseAvsCode.g(tag.tV(6));
          } else if (tag.e("A0VI004CR")) {
            // After the two characters from offset 9 are taken, tU(11) runs so the A0SP test at
            // the end of the loop sees what follows.
            responseTerminalId.v(tag.tV(9), 2);
            tag.tU(11);
          } else if (tag.e("A068") && tag.v() >= 26) {
            TextBuffer field = new TextBuffer();
            field.v(tag.tV(5), 1);
            // The count digit sits at offset 5, and each 20-character entry starts at 6 + index *
            // 20, e.g. the second at 26. Within an entry, +2 holds the two-character type code, +4
            // three currency characters, +7 the sign and +8 twelve amount characters.
            int amountCount = field.h();
            for (int index = 0; index < amountCount; index++) {
              int offset = 6 + index * 20;
              field.v(tag.tV(offset), 2);
              // Entries are taken when their first two characters are "30", or "00" under entry
              // mode 3 or 4. Type codes "01" and "02" fill the balance and sign, and "40" fills
              // the cash-over amount.
              if (CompareText("30", field.S()) == 0 || ((GetCardEntryMode() == 4 || GetCardEntryMode() == 3) && CompareText("00", field.S()) == 0)) {
                field.v(tag.tV(offset + 2), 2);
                if (CompareText("01", field.S()) == 0 || CompareText("02", field.S()) == 0) {
                  responseBalanceCurrency.v(tag.tV(offset + 4), 3);
                  if (tag.tm(offset + 7) == 'C') responseCashbackSign.g("+");
                  else if (tag.tm(offset + 7) == 'D') responseCashbackSign.g("-");
                  responseCashbackSign.Q(tag.tV(offset + 8), 12);
                } else if (CompareText("40", field.S()) == 0) {
                  responseCashOverAmount.Q(tag.tV(offset + 8), 12);
                }
              }
            }
            // For example, a count of 2 applies tU(46). A non-empty remainder with no further
            // split items is split again, so the loop keeps reading tags that followed A068.
            tag.tU(6 + amountCount * 20);
            if (!splitter.u() && tag.v() > 0) {
              splitter.b(tag.S(), separators);
            }
          } else if (tag.e("A0DS")) {
            CsvSplitter subfields = new CsvSplitter();
            byte[] subSeparators = new byte[2];
            // Subfields inside A0DS use bytes 29 and 27 as separators, unlike the outer 28 and 27.
            subSeparators[0] = 29;
            subSeparators[1] = 27;
            responseA0ds.g(tag.S());
            // Strips the four-character tag name and then three more characters before the
            // subfields are split from what remains.
            tag.tU(4);
            tag.tU(3);
            subfields.b(tag.S(), subSeparators);
            while (subfields.u()) {
              tag.g(subfields.O());
              // Subfield "04" gives the reported time, "05" replaces callbackReference and "10"
              // gives 15 characters of authorizationCode.
              if (tag.e("04")) {
                reportedTime.g(tag.tV(2));
              }
              if (tag.e("05")) {
                callbackReference.g(tag.tV(2));
              }
              if (tag.e("10")) {
                authorizationCode.v(tag.tV(2), 15);
              }
            }
            // After the loop, tag holds the last subfield; any A0SP inside it is moved to the
            // front for the test below.
            if (tag.b("A0SP") > 0) tag.tU(tag.b("A0SP"));
          }
          // Plain A0SP or R0SP segments, and those exposed by the trimming above, clear
          // base.tokenSent and go to transArmor.LA.
          if (tag.e("A0SP") || tag.e("R0SP")) {
            base.tokenSent = false;
            transArmor.LA(tag.S());
          }
        }
        // Without a reported time the local clock is used, e.g. 14:05:09 gives "140509".
        string timestamp = System.DateTime.Now.ToString("HHmmss");
        if (reportedTime.v() > 0) transactionTime.tH(reportedTime); else transactionTime.g(timestamp);
        return 0;
      }

      /********************************************************************
       * internal functions
       */
      public int GetCardEntryMode() {
        int mode = 0;
        // A present card takes the mode from CardBrand.O over the account number; otherwise Track1
        // is parsed.
        if (Card.IsCardPresent()) mode = CardBrand.O(Card.AccountNumber()); else {
          CardBrand parser = new CardBrand();
          try {
            try {
              parser.W(Card.Track1());
              parser.nL();
              mode = parser.c();
            } catch (System.Exception) {
            }
          } finally {
            // The finally block runs whether or not parsing throws, so the result is always
            // parser.c() as it stands. A failed parse is swallowed rather than reported.
            mode = parser.c();
          }
        }
        return mode;
      }

      /********************************************************************
       * internal variables
       */
      private int transactionType;
      /// <summary>
      /// Sent as 1 or 0 in A020 for entry modes 1 and 7, and passed to SetNoShow in the detail
      /// aggregate.
      /// </summary>
      protected internal bool PinVerified;
      protected internal int CardBrandCode;
      protected internal int CustomerPresence;
      protected internal int SequenceNumber;
      /// <summary>
      /// When true, TrackData is left as the caller set it instead of being rebuilt from Track1 in
      /// A020.
      /// </summary>
      protected internal bool SkipTrack2;
      /// <summary>
      /// Controls only whether A0DS000 is requested; ResetState sets it to true.
      /// </summary>
      private bool sendA0ds;
      /// <summary>
      /// Type 4 is the AVSAndCVVOnly type named in the messages, and type 5 gets a reduced body
      /// with "000" as amount; ResetState sets 1.
      /// </summary>
      protected internal int AuthorizationType;
      /// <summary>
      /// Incremental requests use I014, M014 or I020 and skip A049, A060, both A068 forms, the
      /// third-party data and A0VI000.
      /// </summary>
      protected internal bool IsIncremental;
      /// <summary>
      /// Ranges over -1 to 3, with -1 reachable only through ResetState; 1 and 2 mark reversals.
      /// </summary>
      private int requestType;
      protected internal bool IsCaptured2;
      private int commercialIndicator;
      protected internal CardData2 Card = new CardData2();
      private TextBuffer track1Data = new TextBuffer();
      private TextBuffer track2Data = new TextBuffer();
      protected internal TextBuffer TransactionAmount = new TextBuffer();
      public TextBuffer Reference = new TextBuffer();
      public TextBuffer PaymentIndicator = new TextBuffer();
      private FieldList processingFlagIds = new FieldList();
      /// <summary>
      /// Three-slot list; slot 0 is required for every non-incremental, non-reversal request.
      /// </summary>
      private FieldList thirdPartyIds = new FieldList();
      protected internal TextBuffer AvsData = new TextBuffer();
      protected internal TextBuffer TrackData = new TextBuffer();
      protected internal TextBuffer CvvValue = new TextBuffer();
      protected internal TextBuffer ReferenceNumber = new TextBuffer();
      protected internal TextBuffer TerminalId = new TextBuffer();
      protected internal TextBuffer BatchNumber = new TextBuffer();
      protected internal TextBuffer TraceNumber = new TextBuffer();
      protected internal TextBuffer InvoiceSequence = new TextBuffer();
      protected internal TextBuffer ReservedField = new TextBuffer();
      private TextBuffer modeIndicator = new TextBuffer();
      private TextBuffer serviceCode = new TextBuffer();
      private TextBuffer cashOverAmount = new TextBuffer();
      protected internal TextBuffer CurrencyCode = new TextBuffer();
      private TextBuffer dccIndicator = new TextBuffer();
      private TextBuffer dccConversionRate = new TextBuffer();
      private TextBuffer dccTimeZone = new TextBuffer();
      private TextBuffer dccUsAmount = new TextBuffer();
      private TextBuffer responseA0ds = new TextBuffer();
      protected internal TextBuffer PinCapability = new TextBuffer();
      protected internal TextBuffer TerminalLaneNumber = new TextBuffer();
      /// <summary>
      /// Shared scratch for GetCommercialTags and GetProcessingFlags.
      /// </summary>
      private TextBuffer tagBuffer = new TextBuffer();
      protected internal TextBuffer ItemIndicator = new TextBuffer();
      protected internal TextBuffer ItemCode = new TextBuffer();
      /// <summary>
      /// Must be non-empty for healthcare requests; "0" is the documented value for no amount.
      /// </summary>
      protected internal TextBuffer TotalMedicalAmount = new TextBuffer();
      protected internal TextBuffer MedicalAmount2 = new TextBuffer();
      protected internal TextBuffer MedicalAmount3 = new TextBuffer();
      protected internal TextBuffer MedicalAmount4 = new TextBuffer();
      protected internal TextBuffer MedicalAmount5 = new TextBuffer();
      protected internal TextBuffer SequenceId = new TextBuffer();
      /// <summary>
      /// Filled from the second reply field and replaced by A0DS subfield "05"; it serves as the
      /// transaction date in both BuildRequest and BuildDetailAggregate.
      /// </summary>
      private TextBuffer callbackReference = new TextBuffer();
      private TextBuffer responseCode = new TextBuffer();
      protected internal TextBuffer CardholderName = new TextBuffer();
      private TextBuffer authorizationCode = new TextBuffer();
      private TextBuffer responseApprovalText = new TextBuffer();
      protected internal TextBuffer CommercialCardType = new TextBuffer();
      private TextBuffer serviceFeeCode = new TextBuffer();
      /// <summary>
      /// Filled from A053 or R053 replies, not from a request setter.
      /// </summary>
      protected internal TextBuffer ResponseAvsCode = new TextBuffer();
      /// <summary>
      /// Holds the A0DS "04" time when one arrived, otherwise the local HHmmss at parse time.
      /// </summary>
      private TextBuffer transactionTime = new TextBuffer();
      private TextBuffer responseTerminalId = new TextBuffer();
      private TextBuffer posDataText = new TextBuffer();
      private TextBuffer responseBalanceCurrency = new TextBuffer();
      private TextBuffer responseCashbackSign = new TextBuffer();
      private TextBuffer responseCashOverAmount = new TextBuffer();
      private TextBuffer detailAggregate = new TextBuffer();
      protected internal TextBuffer RequestField1 = new TextBuffer();
      protected internal TextBuffer RequestField2 = new TextBuffer();
      protected internal TextBuffer RequestField3 = new TextBuffer();
      protected internal TextBuffer TrailingRecord = new TextBuffer();
      /// <summary>
      /// Required for reversals; a leading "AP" or "AL" is removed from the stored text when the
      /// body is written.
      /// </summary>
      protected internal TextBuffer ApprovalCode = new TextBuffer();
  }
}

/*
 * Builds and submits a reversal of an earlier transaction on top of TransactionClient.
 * ParseMessage reads the earlier transaction's DetailAggregate XML. It copies those values into
 * this class's fixed-length text fields and into base settings. ValidateThenFinalize checks
 * merchant fields, the transaction number and timeout support, then calls the base submit, which
 * uses the BuildTransactionType override to write requestBuffer. The reversal type, read through
 * GetIncrementalTransId, decides whether the request is retail, timeout, both or neither, and so
 * which groups are written. BuildDetailAggregate re-emits the base detail XML with the reversal
 * amounts and the partially-reversed flag.
 */
namespace PaymentGateway {

  internal sealed class ReversalMessage : TransactionClient {

    #region Property Variables

    /// <summary>
    /// Set only when the context is an IComponentCore5; while it is null, the event overrides do
    /// nothing.
    /// </summary>
    private IComponentCore5 events;

    /// <summary>
    /// Reversal type 0 to 4, set through SetReversalType and read back by GetIncrementalTransId.
    /// </summary>
    internal int ReversalTypeValue;

    /// <summary>
    /// Reversal code 0 to 3, set through this class's SetRentalDuration and read by ReversalCode.
    /// </summary>
    internal int ReversalCodeValue;

    private int batchNumber;

    private int reimbursementAttribute;

    private bool treatDebitMasterCardAsVisa;

    private TextBuffer processingCode = new TextBuffer();

    private TextBuffer transactionAmount = new TextBuffer();

    /// <summary>
    /// Holds the one-character value written by SetCustomerAddress and returned by BuildAggregate,
    /// which is the requested ACI from ParseMessage.
    /// </summary>
    private TextBuffer requestedAci = new TextBuffer();

      /// <summary>
      /// Written by AuthorizationCode and read by GetRentalDuration; in the request it is the
      /// settlement value, sent as "0" when empty.
      /// </summary>
      private TextBuffer settlementAmount = new TextBuffer();

      /// <summary>
      /// Written by the TerminalId(string) overload and read by TerminalId(). It holds the total
      /// authorized amount or the settlement amount from ParseMessage.
      /// </summary>
      private TextBuffer originalAmount = new TextBuffer();

    private TextBuffer originalDate = new TextBuffer();

      private TextBuffer originalTime = new TextBuffer();

      private TextBuffer retrievalReference = new TextBuffer();

      private TextBuffer merchantName = new TextBuffer();

      private TextBuffer merchantCity = new TextBuffer();

      private TextBuffer merchantState = new TextBuffer();

      private TextBuffer merchantAddress = new TextBuffer();

      private TextBuffer merchantPostal = new TextBuffer();

      private TextBuffer merchantCategoryCode = new TextBuffer();

      private TextBuffer transactionDate = new TextBuffer();

      private TextBuffer transactionTime = new TextBuffer();

      private TextBuffer settlementDate = new TextBuffer();

    private TextBuffer messageReasonCode = new TextBuffer();

    #endregion

    #region Constructors

    /// <summary>
    /// Exceptions from Reset are swallowed so construction succeeds. The MasterCard-as-Visa flag is
    /// cleared afterwards either way.
    /// </summary>
    public ReversalMessage(object context, object key) : base(context, key) {
      if (context is IComponentCore5) {
        events = (IComponentCore5)context;
      }
      
      try {
        Reset();  			
      } catch (EngineException) {
      }

      treatDebitMasterCardAsVisa = false;
    }

    #endregion

    #region Public Methods

    public ResponseData2 CreateMessage() {
      return base.BuildAggregate();
    }

    #endregion

    #region Implementation Methods

    #region internalEvents

    #region OnDataPacketIn
    public override void OnDataSent(byte[] data) { if (events != null) events.FireDataPacketIn(data);}
    #endregion

    #region OnDataPacketOut
    public override void OnDataReceived(byte[] data) { if (events != null) events.FireDataPacketOut(data);}
    #endregion

    #region OnConnected
    public override void OnConnected(int errorCode, string errorDescription) {
      base.OnConnected(errorCode, errorDescription);
      if (events != null) events.FireConnected(errorCode, errorDescription);
    }
    #endregion

    #region OnDisconnected
    public override void OnDisconnected(int errorCode, string errorDescription) {
      base.OnDisconnected(errorCode, errorDescription);
      if (events != null) events.FireDisconnected(errorCode, errorDescription);
    }
    #endregion

    #endregion

    /// <summary>
    /// These setters resolve to this class's overloads, so they clear the local originalAmount,
    /// originalDate, originalTime and retrievalReference fields. SetResponseAci clears the base
    /// SharingGroup.
    /// </summary>
    public override void Reset() {
      base.Reset();
      ProcessingCode("");
      TransactionAmount("");
      SetResponseAci("");
      TerminalId("");
      MerchantId("");
      InvoiceNumber("");
      SetGenKey("");
    }

      public int ParseMessage(string value) {
      int rc = 0;
      DetailAggregate NR = new DetailAggregate();

      NR.ParseXml(value);

      // Fields from the earlier transaction go into local fields under other names: approval code
      // to processingCode, retrieval number to transactionAmount, and requested ACI to
      // requestedAci.
      ProcessingCode(NR.ResponseApprovalCode());
      TransactionAmount(NR.RetrievalNumber());
      SetResponseAci(NR.ResponseAci());
      SetCustomerAddress(NR.RequestedAci());

      // The total authorized amount is preferred and the settlement amount is the fallback.
      if (D(NR.TotalAuthorizedAmount()) > 0 )
        TerminalId(NR.TotalAuthorizedAmount());
      else
        TerminalId(NR.SettlementAmount());
      AuthorizationCode(NR.SettlementAmount());

      MerchantId(NR.TransactionDate());
      InvoiceNumber(NR.TransactionTime());
      SetGenKey(NR.TransactionId());

      SetIndustryType(NR.IndustryType());
      if (CompareText(NR.CardholderId(), "M") == 0 || CompareText(NR.CardholderId(), "K") == 0)
        NR.SetCardholderId("@");
      
      base.MerchantCity(NR.CardholderId());
      cardData.SetAccountNumber(NR.CardNumber());
      cardData.SetEntryDataSource(NR.EntryDataSource());
      // An expiration month or year that fails to set is ignored, leaving whatever the card data
      // held.
      try {
        cardData.SetExpirationMonth(NR.CardExpMonth());
        cardData.SetExpirationYear(NR.CardExpYear());
      } catch (EngineException) {}
      // The string overload stores the debit cash-back value in the local merchantName field; it
      // does not change the reversal type.
      SetIncrementalTransId(NR.DebitCashBack());
      SetSurchargeAmount(NR.SurchargeAmount());
      MerchantCity(NR.DebitTrace());

      // The local overload stores the debit network id in merchantState, which is written after
      // the 6-character debit trace in the retail group.
      SetSharingGroup(NR.DebitNetworkId());
      ReimbursementAttribute(NR.ReimbursementAttribute());
      SettlementDate(NR.OriginalPurchaseDate());
      SetPrestigiousIndicator(NR.PrestigiousIndicator());

      // Applied only when the POS data code is at most 12 characters long. Characters are taken
      // from the last one down to the first and removed as they are used; for example, "ABC" gives
      // values 2 "C", 1 "B", 0 "A".
      TextBuffer allfees  = new TextBuffer();
      allfees.g(NR.PosDataCode());
      if (allfees.v() <= 12) {
        for(int x= allfees.v()-1; x>=0; x--) {
          SetPosDataCodeValue(x, allfees.tV(x));
          allfees.ta(x);
        }
      }
      // A negative duration leaves the base value alone. base is named so this class's
      // SetRentalDuration, which sets the reversal code, is bypassed.
      if (NR.RentalDuration() >= 0)
        base.SetRentalDuration(NR.RentalDuration());

      return rc;

    }
    /// <summary>
    /// BuildTransactionType depends on these getter-to-field pairings, for example
    /// GetCashBackAmount returning originalDate.
    /// </summary>
    public string ProcessingCode() { return processingCode.S(); }

    public string TransactionAmount() { return transactionAmount.S(); }

    public string Description() { return base.TerminalId(); }

    public string BuildAggregate() { return requestedAci.S(); }

    public string GetRentalDuration() { return this.settlementAmount.S(); }

    public string TerminalId() { return this.originalAmount.S(); }

    public string GetCashBackAmount() { return this.originalDate.S(); }

    public string GetPrestigiousIndicator() { return originalTime.S(); }

    public string RetrievalReference() { return this.retrievalReference.S(); }

    public int GetIncrementalTransId() { return this.ReversalTypeValue; }

    public int ReversalCode() { return this.ReversalCodeValue; }

    public string MerchantName() { return merchantName.S(); }

    public string MerchantCity() { return merchantCity.S(); }

    public string MerchantState() { return this.merchantState.S(); }

    public string MerchantAddress() { return this.merchantAddress.S(); }

    public string MerchantPostal() { return this.merchantPostal.S(); }

    public string MerchantCategoryCode() { return this.merchantCategoryCode.S(); }

    public string TransactionDate() { return this.transactionDate.S(); }

    public string TransactionTime() { return transactionTime.S(); }

    public int BatchNumber() { return batchNumber; }

    public int ReimbursementAttribute() { return reimbursementAttribute; }

    public bool TreatDebitMasterCardAsVisa() { return treatDebitMasterCardAsVisa; }

    public string MessageReasonCode() { return this.messageReasonCode.S(); }

      /// <summary>
      /// Each string setter stores through SetField with the field's fixed width: 6 for codes,
      /// dates and times, 12 for amounts, 15 for the retrieval reference.
      /// </summary>
      public int ProcessingCode(string value) {
        return SetField(this.processingCode, value, 6);
      }

      public int TransactionAmount(string value) {
        return SetField(this.transactionAmount, value, 12);
      }

      public int SetResponseAci(string value) {
        return base.SetSharingGroup(value);
      }

      public int SetCustomerAddress(string value) {
        return SetField(this.requestedAci, value, 1);
      }


      public int AuthorizationCode(string value) {
        return SetField(this.settlementAmount, value, 12);
      }


      public int TerminalId(string value) {
        return SetField(this.originalAmount, value, 12);
      }


      public int MerchantId(string value) {
        return SetField(this.originalDate, value, 6);
      }


      public int InvoiceNumber(string value) {
        return SetField(this.originalTime, value, 6);
      }

      public int SetGenKey(string value) {
        return SetField(this.retrievalReference, value, 15);
      }

      /// <summary>
      /// Types: 0 is neither retail nor timeout, 1 and 2 are retail, 3 is retail and timeout, and 4
      /// is timeout only. Anything else fails with 593.
      /// </summary>
      public int SetReversalType(int value) {
        switch(value) {
          case 0:
          case 1:
          case 2:
          case 3:
          case 4:
            this.ReversalTypeValue = value;
            break;
          default:
            throw new EngineException(593, "Invalid ReversalType.");
        }

        return 0;
      }

      /// <summary>
      /// Sets the reversal code, not a rental duration. It accepts 0 to 3 and selects the value
      /// written in tag 033.
      /// </summary>
      public int SetRentalDuration(int value) {
        switch(value) {
          case 0:
          case 1:
          case 2:
          case 3:
            this.ReversalCodeValue = value;
            break;
        default:
          throw new EngineException(593, "Invalid ReversalCode.");
        }

        return 0;
      }

      public void TreatDebitMasterCardAsVisa(bool value) {
        this.treatDebitMasterCardAsVisa = value;
      }

      public int SetIncrementalTransId(string value) {
        return SetField(this.merchantName, value, 12);
      }

      public int MerchantCity(string value) {
        return SetField(this.merchantCity, value, 6);
      }

      public int SetSharingGroup(string value) {
        return SetField(this.merchantState, value, 1);
      }

      public int SetCustomerZip(string value) {
        return SetField(this.merchantAddress, value, 30);
      }

      public int SetKeyBlock(string value) {
        return SetField(this.merchantPostal, value, 9);
      }

      public int MerchantCategoryCode(string value) {
        return SetField(this.merchantCategoryCode, value, 4);
      }

      public int TransactionDate(string value) {
        return SetField(this.transactionDate, value, 6);
      }

      public int TransactionTime(string value) {
        return SetField(this.transactionTime, value, 6);
      }

      /// <summary>
      /// Accepts 0 to 4; the value is mapped by MapPosEntryMode when the retail group is written.
      /// </summary>
      public int ReimbursementAttribute(int value) {
        if (! (value >= 0 && value < 5) )
          throw new EngineException(503, "Invalid value for ReimbursementAttribute.");

        this.reimbursementAttribute = value;
        return 0;
      }

      /// <summary>
      /// Accepts 0 through 999 inclusive; it is written as a 3-digit number in the retail group.
      /// </summary>
      public int BatchNumber(int value) {
        if (! (value >= 0 && value <= 999))
          throw new EngineException(503, "BatchNumber must be between 1 and 999.");
         
        this.batchNumber = value;        
        return 0;
      }

      public int SettlementDate(string value) {
        return SetField(this.settlementDate, value, 8);
      }

      public int MessageReasonCode(string value) {
        return SetField(this.messageReasonCode, value, 4);
      }

    /// <summary>
    /// GetDetailAggregate is read-only; a write, like any unmatched name, falls through to the
    /// base.
    /// </summary>
    protected internal override string ReadSetting(FieldReader setting) {
        if (setting.c("GetDetailAggregate")) {
            if (setting.y()) {
                return this.BuildDetailAggregate();
            }
        }
        else {
            if (setting.c("MessageReasonCode")) {
                if (setting.y()) {
                    return MessageReasonCode();
                }

                MessageReasonCode(setting.c());
                return "";
            }

            if (setting.c("TreatDebitMasterCardAsVisa")) {
                if (setting.y()) {
                    return "" + TreatDebitMasterCardAsVisa();
                }

                TreatDebitMasterCardAsVisa(setting.I());
                return "";
            }
        }

        return base.ReadSetting(setting);
    }

    private string GetReimbursementCode() { return DetailAggregate.MapPosEntryMode(ReimbursementAttribute()); }

    #region AuthRequests
    /// <summary>
    /// Applies the same all-or-nothing merchant rule as authorizations. It also requires a non-zero
    /// transaction number, and timeout types 3 and 4 need processor 1.
    /// </summary>
    private int ValidateReversal() {

      if (D(this.GetMerchantSiteId()) > 0 && D(GetMerchantName()) > 0 && D(GetMerchantChannel()) > 0) {

        if (this.GetMerchantSiteId()[0] == ' ')
          throw new EngineException(593, "Merchant.Name cannot start with a space.");

        if (GetMerchantName()[0] == ' ')
          throw new EngineException(593, "Merchant.City cannot start with a space.");

        if (GetMerchantChannel()[0] == ' ')
          throw new EngineException(593, "Merchant.State cannot start with a space.");

      } else if (D(this.GetMerchantSiteId()) != 0 || D(GetMerchantName()) != 0 || D(GetMerchantChannel()) != 0)
        throw new EngineException(593, "Merchant Name, City, and State must ALL be specified, or ALL be empty.");

      if (GetTransactionNumber() == 0)
        throw new EngineException(593, "The TransactionNumber cannot be 0.");
 
      if ((this.GetProcessor() != 1) && ((GetIncrementalTransId() == 3) || (GetIncrementalTransId() == 4)))
        throw new EngineException(593, "Time Out Reversals are only supported by the Heartland Processor.");


      return (0);

    }

    /// <summary>
    /// Validation runs first, so an EngineException stops the request before the base submit builds
    /// or sends anything.
    /// </summary>
    public int ValidateThenFinalize() {
      ValidateReversal();
      return base.SubmitTransaction();
    }


    /// <summary>
    /// For example, type 3 sets both isRetail and isTimeout. The header becomes "T4.", the
    /// identifier is "AZ", the retrieval and original date and time section is reduced to two
    /// separators, and the retail group omits the city and state codes.
    /// </summary>
    public override int BuildTransactionType() {
      bool isRetail;
      bool isTimeout;

      if ((GetIncrementalTransId() == 1) ||
          (GetIncrementalTransId() == 2) ||
          (GetIncrementalTransId() == 3)) {
        isRetail = true;
      } else {
        isRetail = false;
      }

      if ((GetIncrementalTransId() == 4) || (GetIncrementalTransId() == 3)) {
        isTimeout = true;
      } else {
        isTimeout = false;
      }

      // On processor 1 a retail reversal forces the base MerchantCity code to "Z".
      if (this.GetProcessor() == 1 && isRetail)
        base.MerchantCity("Z");

      requestBuffer.y();
      // Byte 2 opens the message and byte 3 closes it at the end. Byte 28 separates sections, and
      // byte 29 starts each tagged group such as 025 or 049.
      Formatter.E(requestBuffer, 2);
      Formatter.v(requestBuffer, isRetail ? 'T' : 'D');
      Formatter.v(requestBuffer, isRetail ? '4' : '0');
      Formatter.v(requestBuffer, '.');

      Formatter.a(requestBuffer, GetMerchantBankId(), 6);
      Formatter.a(requestBuffer, GetMerchantNumber(), 12);
      Formatter.a(requestBuffer, GetStoreNumber(), 4);
      Formatter.a(requestBuffer, GetTerminalNumber(), 4);
      Formatter.Y(requestBuffer, this.GetDeviceCode(), 1);
      Formatter.Y(requestBuffer, GetIndustryFields(), 1);

      Formatter.a(requestBuffer, GetCurrencyCode(), 3);
      Formatter.a(requestBuffer, GetCountryCode(), 3);
      Formatter.Y(requestBuffer, GetMerchantTag(), 9);
      Formatter.a(requestBuffer, GetMerchantLanguage(), 2);
      Formatter.a(requestBuffer, GetMerchantGroup(), 3);
      Formatter.a(requestBuffer, GetMerchantCategoryCode(), 4);
      // Retail writes "N". A timeout-only reversal writes the requested ACI, and the others write
      // base.TerminalId().
      if (isRetail)
        Formatter.Y(requestBuffer, "N", 1);
      else
        Formatter.Y(requestBuffer, isTimeout ? BuildAggregate() : base.TerminalId(), 1);
      Formatter.O(requestBuffer, GetTransactionNumber(), 4);   //Transaction Number
      Formatter.Y(requestBuffer, GetReversalIndicator(), 2);
      Formatter.Y(requestBuffer, ProcessSale(), 1);

      // Processor 1 with encryption writes "z", "v" and the 2-digit mode. It then writes the
      // transactionAmount field instead of card source, account number and expiration.
      if (this.GetProcessor() == 1 && GetEncryptionMode() > 0) {
        Formatter.Y(requestBuffer, "z", 1);
        Formatter.Y(requestBuffer, "v", 1);
        Formatter.L(requestBuffer, GetEncryptionMode(), 2, '0', 2);
        Formatter.E(requestBuffer, 28);
        Formatter.Y(requestBuffer, this.TransactionAmount(), 12);
      } else {

        // Entry data source is remapped: 0 becomes 2, 1 becomes 3, 2 and 3 are kept, and anything
        // else becomes 4.
        if (isRetail || this.GetProcessor() == 1) {
          if (cardData.EntryDataSource() == 0)
            cardData.SetEntryDataSource(2);
          else if (cardData.EntryDataSource() == 1)
            cardData.SetEntryDataSource(3);
          else if (!(cardData.EntryDataSource() == 2 || cardData.EntryDataSource() == 3))
            cardData.SetEntryDataSource(4);
        }

        // For processor 0 an explicit account data source wins. Otherwise track 1 or source 2
        // gives "X", track 2 or source 3 gives "T", and anything else gives "@".
        if (this.GetProcessor() == 0 ) {
          if (D(GetAccountDataSource()) > 0) {
            Formatter.Y(requestBuffer, GetAccountDataSource(), 1);
          } else if (cardData.HasTrack1Data() || cardData.EntryDataSource() == 2) {
            Formatter.Y(requestBuffer, "X", 1);
          } else if (cardData.HasTrack2Data() || cardData.EntryDataSource() == 3) {
            Formatter.Y(requestBuffer, "T", 1);
          } else {
            Formatter.Y(requestBuffer, "@", 1);
          }
        } else
          Formatter.Y(requestBuffer, FieldWriter.ne(cardData.EntryDataSource()), 1);
        

        // For a non-present card with track 1 data, the card fields are reloaded from track 1
        // before the account number is written.
        if (!cardData.IsCardPresent() && D(cardData.Track1()) > 0) {
          cardData.ReloadFromTrack1();
        }

        Formatter.L(requestBuffer, cardData.AccountNumber(), 22, '\0', 0);

        Formatter.E(requestBuffer, 28);
        Formatter.O(requestBuffer, cardData.ExpirationMonth(), 2);

        Formatter.O(requestBuffer, cardData.ExpirationYear(), 2);
      }

      Formatter.E(requestBuffer, 28);
      requestBuffer.Z(28);
      requestBuffer.Z(28);

      requestBuffer.Z(28);

      // Stripping changes the stored originalAmount, so later reads, including
      // BuildDetailAggregate, see the stripped value.
      if (this.GetProcessor() == 1)
        StripLeadingZeros(this.originalAmount);
      
      requestBuffer.r(TerminalId());


      requestBuffer.Z(28);

      // Timeout reversals leave this section empty; otherwise the settlement value is sent, or "0"
      // when none is set.
      if (!isTimeout) {
        TextBuffer applicationVersion = new TextBuffer();
        applicationVersion.g(this.GetRentalDuration());
        if (D(this.GetRentalDuration()) == 0)
          applicationVersion.g("0");

        requestBuffer.r(applicationVersion.S());
      }

      requestBuffer.Z(28);

      // Base prestigious indicator 1, 2 and 3 become D, B and S, and any other value becomes a
      // space. "H" and the 2-digit base rental duration follow.
      if (this.GetProcessor() == 1 && this.GetIndustryType() == 5) {
        switch (base.GetPrestigiousIndicator()) {
          case 1:
            requestBuffer.f('D');
            break;
          case 2:
            requestBuffer.f('B');
            break;
          case 3:
            requestBuffer.f('S');
            break;
          default:
            requestBuffer.f(' ');
            break;
        }

        requestBuffer.f('H');
        Formatter.O(requestBuffer, base.GetRentalDuration(), 2);
      }

      requestBuffer.Z(28);

      // Industry type 4 puts GetMerchantRegion in the 13-character slot where other types use
      // GetMerchantName. In both cases the 25/13/2 block is written only if one of its fields is
      // set.
      if (this.GetIndustryType() == 4) {
        if (D(this.GetMerchantSiteId()) > 0 || D(this.GetMerchantRegion()) > 0 || D(GetMerchantChannel()) > 0) {

          Formatter.Y(requestBuffer, this.GetMerchantSiteId(), 25);
          Formatter.Y(requestBuffer, this.GetMerchantRegion(), 13);
          Formatter.Y(requestBuffer, GetMerchantChannel(), 2);
        }
      } else if (D(this.GetMerchantSiteId()) > 0 || D(this.GetMerchantName()) > 0 || D(GetMerchantChannel()) > 0) {
        Formatter.Y(requestBuffer, this.GetMerchantSiteId(), 25);

        Formatter.Y(requestBuffer, this.GetMerchantName(), 13);
        Formatter.Y(requestBuffer, GetMerchantChannel(), 2);
      }


      // Timeout types write two empty sections. Others write the retrieval reference, then the
      // original processing code, date, time and amount.
      if (GetIncrementalTransId() == 4 || GetIncrementalTransId() == 3) {
        requestBuffer.Z(28);
        requestBuffer.Z(28);
      } else {

        requestBuffer.Z(28);

        Formatter.Y(requestBuffer, this.RetrievalReference(), 15);

        requestBuffer.Z(28);

        Formatter.Y(requestBuffer, this.ProcessingCode(), 6);
        Formatter.Y(requestBuffer, this.GetCashBackAmount(), 6);
        Formatter.Y(requestBuffer, this.GetPrestigiousIndicator(), 6);
        Formatter.Y(requestBuffer, this.TransactionAmount(), 12);
      }



      requestBuffer.Z(28);


      if (isRetail) {
        // An empty merchantAddress defaults to "GV" on processor 1 and "K" otherwise. The default
        // is stored in the field, so it stays for later builds.
        if (D(this.MerchantAddress()) == 0) {
          if (this.GetProcessor() == 1) {
            SetCustomerZip("GV");
          } else {
            SetCustomerZip("K");
          }
        }

        if (!isTimeout) {
          Formatter.Y(requestBuffer, this.MerchantCity(), 6);
          Formatter.Y(requestBuffer, MerchantState(), 1);
        }

        
        requestBuffer.Z(28);

        Formatter.B(requestBuffer, this.MerchantAddress());

        requestBuffer.Z(28);

        Formatter.B(requestBuffer, this.MerchantPostal());
        Formatter.B(requestBuffer, this.MerchantCategoryCode());

        requestBuffer.Z(28);

        Formatter.a(requestBuffer, this.TransactionDate(), 6);
        Formatter.a(requestBuffer, this.TransactionTime(), 6);
        Formatter.O(requestBuffer, this.BatchNumber(), 3);
        // The reimbursement attribute is appended as its mapped POS entry mode, right after the
        // 3-digit batch number.
        requestBuffer.r(GetReimbursementCode());


        requestBuffer.Z(28);
      }

      BuildGroup020(requestBuffer);



      if (D(GetSurchargeAmount()) > 0) {
        Formatter.E(requestBuffer, 29);
        requestBuffer.r("025");
        requestBuffer.r(GetSurchargeAmount());
        Formatter.E(requestBuffer, 28);
      }

      // POS data codes are validated just before tag 027 is written, and are sent as up to 12
      // characters.
      if (D(GetPosDataCode()) > 0 || D(BuildPosDataCode()) > 0) {
        Formatter.E(requestBuffer, 29);
        ValidatePosDataCodes();

        requestBuffer.r("027");
        Formatter.Y(requestBuffer, BuildPosDataCode(), 12);
      }


      // Tag 033 is written only when the processor is not 1, the reversal code is above 0, and
      // CardBrand.O returns 2. It is skipped for a retail reversal with TreatDebitMasterCardAsVisa
      // set. Code 3 sends "34", 1 sends "17", and 2 sends "32".
      if ((this.GetProcessor() != 1 && this.ReversalCode() > 0) && CardBrand.O(cardData.AccountNumber()) == 2) {
        if (isRetail && this.TreatDebitMasterCardAsVisa()) { // treatDebitMasterCardAsVisa = true ... we skip this field
        } else {
          requestBuffer.Z(29);
          requestBuffer.r("033");

          if (this.ReversalCode() == 3) {
            requestBuffer.r("34");
          } else if (this.ReversalCode() == 1) {
            requestBuffer.r("17");
          } else {
            requestBuffer.r("32");
          }
        }
      }

      if (D(GetGenKey()) > 0) {
        requestBuffer.Z(29);
        requestBuffer.r("049");
        Formatter.B(requestBuffer, GetGenKey());
        Formatter.E(requestBuffer, 28);
      }

      if (D(this.MessageReasonCode()) > 0) {
        requestBuffer.Z(29);
        requestBuffer.r("056");
        // The message reason code is padded to 4 characters with '0'.
        Formatter.L(requestBuffer, this.MessageReasonCode(), 4, '0', 2);
      }

      Formatter.E(requestBuffer, 3);
      return Formatter.g(requestBuffer);
    }

    /// <summary>
    /// ReversalTypeValue is internal and can be set directly; a value outside 0 to 4 gives two
    /// spaces, which keeps the 2-character width.
    /// </summary>
    private string GetReversalIndicator() {
      switch (this.GetIncrementalTransId()) {
        case 0:
          return "59";
        case 1:
          return "A3";
        case 2:
          return "A4";
        case 3:
          return "AZ";
        case 4:
          return "5Z";
        default:
          break;
      }

      return "  ";
    }

    /// <summary>
    /// Drops one character at a time while e("0") holds, then returns 0.
    /// </summary>
    private int StripLeadingZeros(TextBuffer value) {
      int rc = 0;
      while (value.e("0"))
        value.tU(1);

      return rc;
    }
    #endregion


    /// <summary>
    /// The base XML is parsed and its amounts are overwritten: both total and authorized amount get
    /// originalAmount, and settlement gets settlementAmount. It is then marked partially reversed
    /// and written into the inherited detailAggregate buffer, whose text is returned.
    /// </summary>
    public override string BuildDetailAggregate() {
      DetailAggregate NR = new DetailAggregate(); 

      string detailaggregate = base.BuildDetailAggregate();

      NR.ParseXml(detailaggregate);
      NR.SetTotalAuthorizedAmount(this.TerminalId());
      NR.SetAuthorizedAmount(this.TerminalId());
      NR.SetSettlementAmount(this.GetRentalDuration());
      NR.SetPartiallyReversed(true);
      NR.WriteXml(detailAggregate);
      return detailAggregate.S();
    }
    #endregion

  }
}

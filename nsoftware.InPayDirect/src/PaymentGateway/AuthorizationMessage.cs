/*
 * Builds and submits an authorization request on top of TransactionClient. It adds card-present,
 * EMV online PIN and KSN, quasi-cash and cardholder-id state to the base class. Reset puts the
 * base fields to authorization defaults. SubmitTransaction then picks the SharingGroup,
 * BatchNumber and MerchantCity codes from card presence, retry state, industry type and EMV data,
 * runs validateRequest, and hands off to the base submit. GetPrestigiousIndicator is a second
 * submit path with its own batch numbers, reached by reading the AuthenticateCard setting.
 * ReadSetting exposes the extra fields as named settings, and the event overrides forward
 * connection and data events to a ClientEventSink2 context.
 */
namespace PaymentGateway {

  internal sealed class AuthorizationMessage : TransactionClient {

    #region Property Variables

    /// <summary>
    /// Set only when the constructor's context is a ClientEventSink2; while it is null, every event
    /// override below does nothing.
    /// </summary>
    private ClientEventSink2 events;

    /// <summary>
    /// Written by CardPresent and read by GetCardData; Reset sets it true. Both submit paths use it
    /// to choose their card-present or card-not-present codes.
    /// </summary>
    private bool cardPresent;

    /// <summary>
    /// One-character value set through the CardholderId setting. When non-empty it replaces the
    /// MerchantCity code as the last step before the base submit. Reset clears it.
    /// </summary>
    private TextBuffer cardholderId = new TextBuffer();

    private TextBuffer emvOnlinePin = new TextBuffer();

    private TextBuffer emvOnlineKsn = new TextBuffer();

    private bool isQuasiCash;

    #endregion

    #region EMV online PIN and quasi-cash

    /// <summary>The encrypted online PIN block read from the chip card (EMVOnlinePIN).</summary>
    public string GetEmvOnlinePin() {
      return emvOnlinePin.S();
    }

    public int SetEmvOnlinePin(string value) {
      return emvOnlinePin.g(value);
    }

    /// <summary>The key serial number of the online PIN block (EMVOnlineKSN).</summary>
    public string GetEmvOnlineKsn() {
      return emvOnlineKsn.S();
    }

    public int SetEmvOnlineKsn(string value) {
      return emvOnlineKsn.g(value);
    }

    /// <summary>Whether the purchase is quasi-cash (IsQuasiCash).</summary>
    public bool GetIsQuasiCash() {
      return isQuasiCash;
    }

    public int SetIsQuasiCash(bool value) {
      isQuasiCash = value;
      return 0;
    }

    #endregion

    #region Constructors

/// <summary>
/// Reset runs here so a new instance starts with authorization defaults. An EngineException from it
/// is swallowed, so construction still succeeds if a default is rejected.
/// </summary>
public AuthorizationMessage(object context, object key) : base(context, key) {
      if (context is ClientEventSink2) {
        events = (ClientEventSink2)context;
      }
      
      try {
        Reset();
      } catch (EngineException) {
      }
    }

    #endregion

    #region Public Methods

    public ResponseData2 BuildMessage() {
      return BuildAggregate();
    }

    public int CardPresent(bool value) {
      cardPresent = value;
      return 0;
    }

    public bool GetCardData() {
      return cardPresent;
    }

    /// <summary>
    /// Value 4 is refused with error 502 before anything reaches SetIndustryType; every other value
    /// is passed through unchanged.
    /// </summary>
    public int SetPort(int value) {
      if (value == 4)
        throw new EngineException(502, "Invalid IndustryType.");

      return SetIndustryType(value);
    }

    #endregion

    #region Implementation Methods

    public override void Reset() {
      base.Reset();
      SetDeviceCode("Q");
      // SetPort(1) is overwritten by SetPort(0) further down, so 0 is the industry type left after
      // Reset.
      SetPort(1);
      SetSharingGroup("Y");
      SetBatchNumber(1);
      MerchantCity("@");
      SetApprovalCode("");
      SetXid("");
      SetCavv("");
      cardData.ResetCard();
      SetCustomerAddress("");
      SetCustomerZip("");
      SetGenKey("0");
      SetTransactionNumber(0);
      SetPort(0);
      CardPresent(true);
      cardholderId.q();
    }

    private int validateRequest() {
      ValidateMerchantInfo();

      switch (aciCode.tm(0)) {
      case 'N':
      case 'P':
      case 'R':
      case 'Y':
        break;
      case 'I':
        if (base.incrementalTransId.v() == 0)
          throw new EngineException(593, "You must set the IncrementalTransId configuration setting with the transaction id of the authorization you wish to increment.");

        if (this.GetIndustryType() != 6 && this.GetIndustryType() != 5)
          throw new EngineException(593, "Incremental Authorizations are only supported in the Auto Rental and Hotel IndustryTypes.");
        break;
      default:
        throw new EngineException(593, "Invalid ACI.");
      }

      // On this path any ECI value is rejected.
      if (D(GetEciCode()) > 0)
        throw new EngineException(593, "The ECI property is not valid for Retail transactions.");

      if (D(cardData.Track1()) == 0 && D(cardData.AccountNumber()) == 0)
        throw new EngineException(593, "You must specify track data or a card number to authorize a transaction.");

      // A zero amount passes only when IsAttended() returns 4 or 5.
      if (!(IsAttended() == 4 || IsAttended() == 5) && cardNumber.h() == 0)
        throw new EngineException(593, "You must send a non-zero TransactionAmount.");

      if (GetIsQuasiCash() && !(this.GetIndustryType() == 1 || this.GetIndustryType() == 2 || this.GetIndustryType() == 3))
        throw new EngineException(511, "Quasi-Cash is only supported in the Retail, Restaurant, and Grocery Store industry types.");

      // The three merchant fields are all-or-nothing: either all are set and none starts with a
      // space, or all are empty. For example, only the first set gives the "must ALL be specified"
      // error.
      if ((D(this.GetMerchantSiteId()) > 0 && D(GetMerchantName()) > 0 && D(GetMerchantChannel()) > 0)) {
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

      if (D(GetCashOverAmount()) > 0 && !GetAllowPartialAuths())
        throw new EngineException(593, "CashOverAmount requires the support of partial auths (AllowPartialAuths = true).");

      // Processor 1 with a non-zero encryption mode needs a key block. Processor 0 refuses a token
      // while CardPresent is true.
      if (this.GetProcessor() == 1 && GetEncryptionMode() > 0 && D(this.GetKeyBlock()) == 0)
        throw new EngineException(593, "You must specify the HeartlandKeyBlock value when using Heartland E3 Encryption.");

      if (this.GetProcessor() == 0 && D(GetToken()) > 0 && GetCardData())
        throw new EngineException(593, "TSYS Token transactions are only applicable when CardPresent is set to 'False'.");
      
      return 0;
    }

    public override int SubmitTransaction() {
      // ACI "P" forces SharingGroup "Y". MerchantCity "@" and batch 1 (3 on retry) are defaults
      // that the branches below may replace.
      if (aciCode.c("P"))
        SetSharingGroup("Y");
      
      MerchantCity("@");

      // Retry is copied before it is cleared, so the card-not-present branch can still choose
      // batch 2 for a retry.
      bool retry = Retry;
      if (Retry)
      {
        SetBatchNumber(3);
        Retry = false;
      } else
        SetBatchNumber(1);

      // The SharingGroup (the ACI field) becomes "P" for a non-incremental ACI in IndustryType 5
      // or 6; an incremental "I" and other industry types keep their value.
      if (cardData.IsCardPresent()) {
        if (!(aciCode.c("I") || (this.GetIndustryType() != 5 && this.GetIndustryType() != 6)))
          SetSharingGroup("P");

        // Card-not-present requests use batch 0, or 2 on retry, and mode "N". The retry state is
        // read before the flag was cleared above.
        if (!GetCardData()) {
          if (retry)
            SetBatchNumber(2);
          else 
            SetBatchNumber(0);

          MerchantCity("N");
        } else if (D(GetCashBackAmount()) > 0 || D(this.GetSnapshot()) > 0) {
          MerchantCity("M");
        }

      } else {
        // When card data reports no card present, cardholder id C or D clears only the address.
        // Otherwise, unless extended AVS is on, both address and zip are cleared.
        if (this.cardholderId.c("C") || this.cardholderId.c("D")) {
          SetCustomerAddress("");
        } else if (!GetSendExtendedAvs()) {
          SetCustomerAddress("");
          SetCustomerZip("");
        }
      }

      // EMV data together with both online PIN and KSN sets code "K", replacing any "N" or "M"
      // chosen above.
      if (D(GetEmvData()) > 0 && D(GetEmvOnlinePin()) > 0 && D(GetEmvOnlineKsn()) > 0)
      {
        MerchantCity("K");
      }

      Retry = false;
      // Validation runs after all codes are chosen, so it checks the final values; any exception
      // it throws stops the submit before the base call.
      validateRequest();

      if (this.cardholderId.v() > 0)
        MerchantCity(this.cardholderId.S());

      return base.SubmitTransaction();
    }

    /// <summary>
    /// Alternate submit, run when the AuthenticateCard setting is read. It uses batch 4 (5 on
    /// retry, then the flag is cleared). The code is "M" for a present card on processor 1, "N"
    /// when CardPresent is false, and "@" otherwise. It then validates and returns the base submit
    /// result.
    /// </summary>
    public int GetPrestigiousIndicator() {
      if (Retry)
      {
        SetBatchNumber(5);
        Retry = false;
      } else
        SetBatchNumber(4);

      if (cardData.IsCardPresent() && GetCardData() && this.GetProcessor() == 1) {
        MerchantCity("M");
      } else if (!GetCardData()) {
        MerchantCity("N");
      } else {
        MerchantCity("@");
      }
      
      SetGenKey("0");

      SetSharingGroup("Y");
      validateRequest();
      return base.SubmitTransaction();
    }


    #endregion

    #region Internal .NET Events

    #region OnDataPacketIn

    /// <summary>
    /// Sent data is reported through FireDataPacketIn and received data through FireDataPacketOut.
    /// </summary>
    public override void OnDataSent(byte[] data) { if (events != null) events.FireDataPacketIn(data);}
    #endregion

    #region OnDataPacketOut

    public override void OnDataReceived(byte[] data) { if (events != null) events.FireDataPacketOut(data);}
    #endregion

    #region OnConnected

    /// <summary>
    /// The base handler runs before the sink is notified, on both connect and disconnect.
    /// </summary>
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

    #region OnResponse

    public override void OnStatusUpdate(string returnValue, string authorizationId, string xactId, string validationCode) {
      if (events != null) events.FireResponse(returnValue, authorizationId, xactId, validationCode);
    }
    #endregion

    #endregion

    #region internalEvents

    /// <summary>
    /// Names are matched in order. When y() holds, the current value is returned; otherwise the
    /// value from c() is stored and "" is returned. Writes to AuthenticateCard or ResponseEMVData,
    /// and any unmatched name, fall through to base.ReadSetting.
    /// </summary>
    protected internal override string ReadSetting(FieldReader setting) {
        if (setting.c("AuthenticateCard")) {
            if (setting.y()) {
                // Reading this setting performs a full submit and returns its result code as text.
                return "" + GetPrestigiousIndicator();
            }
        }
        else {
            if (setting.c("CardholderId")) {
                if (setting.y()) {
                    return cardholderId.S();
                }

                // Values longer than one character fail with 593. An empty value passes this
                // check.
                if (setting.c().Length > 1)
                    throw new EngineException(593, "CardholderId must be one character in length.");

                cardholderId.g(setting.c());
                return "";
            }

            if (setting.c("EMVData")) {
                if (setting.y()) {
                    return GetEmvData();
                }

                SetEmvData(setting.c());
                return "";
            }

            if (setting.c("EMVOnlinePIN")) {
                if (setting.y()) {
                    return GetEmvOnlinePin();
                }

                SetEmvOnlinePin(setting.c());
                return "";
            }

            if (setting.c("EMVOnlineKSN")) {
                if (setting.y()) {
                    return GetEmvOnlineKsn();
                }

                SetEmvOnlineKsn(setting.c());
                return "";
            }

            if (setting.c("ResponseEMVData")) {
                if (setting.y()) {
                    return GetResponseEmvData();
                }
            }
            else {
                if (setting.c("IsBillPayment")) {
                    if (setting.y()) {
                        return GetIsBillPayment()?"True":"False";
                    }

                    SetIsBillPayment(setting.I());
                    return "";
                }

                if (setting.c("IsQuasiCash")) {
                    if (setting.y()) {
                        return GetIsQuasiCash()?"True":"False";
                    }

                    SetIsQuasiCash(setting.I());
                    return "";
                }
            }
        }

        return base.ReadSetting(setting);
    }
    #endregion

  }

}

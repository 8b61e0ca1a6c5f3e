/*
 * Builds the XML bodies for payment requests of several kinds and reads the XML replies back into
 * response and record objects. Settings arrive through the setters and ReadSetting, and each Run
 * method picks a TransactionCode and calls ExecuteTransaction. That call fills transactionData
 * from the current settings, clears the previous result, calls SendRequest and then clears the
 * one-shot fields. The Add...Group methods each add one section of the body, chosen by
 * TransactionCode, paymentType and the card type code; WriteGmfEnvelope and BuildXmlHeader wrap
 * the result. OnTransactionResult parses the reply into responseData, transactionData and
 * transArmor, and ParseResponse(string) loads a stored record so that a Completion or Reversal can
 * be built from it.
 */
using System;

namespace PaymentGateway
{
    /// <summary>
    /// Holds the fields for one transaction at a time. TransactionCode chooses which sections and
    /// elements the builders emit, and transactionData carries the original transaction's values,
    /// which ValidateRequiredFields requires for codes 2 and 7.
    /// </summary>
    internal class GatewayTransaction : FdmsTransaction
    {
        /// <summary>
        /// Sets the ReversalInd text through GetReversalIndicator: 0 Void, 1 Timeout, 2 VoidFr, 3
        /// Partial. The public GetIndustryType of this class returns this field, so unqualified
        /// GetIndustryType() calls in this class read it, while base.GetIndustryType() reads the
        /// inherited value.
        /// </summary>
        private int reversalReason = 0;
        /// <summary>
        /// For reversals it chooses the TxnType name in GetTransactionTypeName: 0 Authorization, 1
        /// Completion, 2 Refund, 3 Sale. AddAdditionalAmountGroup skips the partial-approval
        /// element when it is 2.
        /// </summary>
        private int reversalKind = 0;
        /// <summary>
        /// Selects the request kind. The Run methods set 1 Authorization, 2 Completion, 3 Sale, 4
        /// Verification, 5 Refund, 6 BalanceInquiry and 7 Reversal. The key and token writers set
        /// 8, and 17 is named FileDownload and sends an AdminRequest. The value stays set after a
        /// request until another Run call or ResetState changes it.
        /// </summary>
        protected internal int TransactionCode;
        /// <summary>
        /// Sent as CardCaptCap through FieldWriter.h in the common section, except for code 16.
        /// ResetFields sets it to 1.
        /// </summary>
        private int terminalCardCapability;
        /// <summary>
        /// ResetFields sets it to -1, and AddVisaGroup then leaves out TaxAmtCapablt. Any other
        /// value must be 0 or 1, or building the Visa section throws 593.
        /// </summary>
        private int terminalTaxCapability;
        /// <summary>
        /// Holds 0 to 4, enforced by SetBillPaymentType. 0 means no bill payment and suppresses
        /// BillPayGrp and the market-data markers. 2 also forces POS condition code "04".
        /// </summary>
        private int billPaymentType;
        /// <summary>
        /// When it is non-zero it overrides the card type that GetCardTypeCode derives from
        /// CardData. ResetVoiceApproval clears it after every ExecuteTransaction, so an explicit
        /// value lasts for a single transaction.
        /// </summary>
        private int cardType;
        /// <summary>
        /// Only affects Credit requests. It adds SettleInd to authorizations and PLPOSDebitFlg to
        /// codes 1, 3 and 5.
        /// </summary>
        private bool supportPinlessDebit = false;
        /// <summary>
        /// SetCardData replaces this object when given a non-null argument and resets it otherwise.
        /// </summary>
        protected internal CardData2 CardData = new CardData2();
        private TextBuffer paymentType = new TextBuffer();
        private TextBuffer stan = new TextBuffer();
        private TextBuffer orderNumber = new TextBuffer();
        private TextBuffer referenceNumber = new TextBuffer();
        private TextBuffer utcTransactionDate = new TextBuffer();
        private TextBuffer localTransactionDate = new TextBuffer();
        private TextBuffer transArmorToken = new TextBuffer();
        private TextBuffer cashBack = new TextBuffer();
        private TextBuffer billingAddress = new TextBuffer();
        private TextBuffer billingPostalCode = new TextBuffer();
        private TextBuffer transactionAmount = new TextBuffer();
        /// <summary>
        /// Up to three comma-separated parts stored by SetTppIdParts; GetTppId joins them again for
        /// the TPPID element.
        /// </summary>
        private FieldList tppIdParts = new FieldList();
        /// <summary>
        /// Up to three comma-separated parts stored by SetVisaParts; AddVisaGroup cuts each into
        /// VisaBID and VisaAUAR for codes 4 and 6.
        /// </summary>
        private FieldList visaParts = new FieldList();
        /// <summary>
        /// Set by ParseResponse(string) and rebuilt from transactionData by GetRawResponse. When
        /// v() is positive, PopulateTransactionRecord copies the stored RefNum and OrderNum back
        /// into the live fields for follow-up transactions.
        /// </summary>
        private TextBuffer rawResponse = new TextBuffer();
        private TextBuffer debitKsn = new TextBuffer();
        private TextBuffer customerReference = new TextBuffer();
        private Level2Data4 purchaseCard = new Level2Data4();
        /// <summary>
        /// Record of the original transaction. It is loaded by ParseResponse(string), filled from
        /// each reply by OnTransactionResult, and gap-filled before sending by
        /// PopulateTransactionRecord, which replaces it with a fresh record when a voice approval
        /// code is present.
        /// </summary>
        private TransactionData transactionData = new TransactionData();
        private MerchantDetails altMerchant = new MerchantDetails();
        /// <summary>
        /// Results of the latest reply. ResetTransactionFields clears it before each send, and
        /// SubmitKeyUpdate returns it.
        /// </summary>
        private EmvTagSet responseData = new EmvTagSet();
        private TextBuffer authSource = new TextBuffer();
        private TextBuffer currencyCode = new TextBuffer();
        private TextBuffer merchantCategoryCode = new TextBuffer();
        private TextBuffer transArmorTokenType = new TextBuffer();
        private TextBuffer deviceTypeIndicator = new TextBuffer();
        private TextBuffer aci = new TextBuffer();
        private TextBuffer altMerchantId = new TextBuffer();
        private TextBuffer posConditionCode = new TextBuffer();
        private TextBuffer posId = new TextBuffer();
        /// <summary>
        /// Returned by GetMerchantId and stored by AppendMerchantId (setting name CardInputMode).
        /// When v() is positive it also supplies the start of the POS entry mode, ahead of the EMV
        /// and card-source choices.
        /// </summary>
        private TextBuffer cardInputMode = new TextBuffer();
        /// <summary>
        /// Returned by GetTerminalId and stored by AppendTerminalId (setting name
        /// TerminalPinCapability). GetPosEntryMode adds it after the entry-mode prefix, and
        /// ResetFields sets it to "1".
        /// </summary>
        private TextBuffer terminalPinCapability = new TextBuffer();
        private TextBuffer terminalEntryCapability = new TextBuffer();
        /// <summary>
        /// A non-empty value for codes 2, 7 or 16 makes PopulateTransactionRecord build a fresh
        /// original-transaction record around it. ResetVoiceApproval clears it after each send.
        /// </summary>
        private TextBuffer voiceApprovalCode = new TextBuffer();
        /// <summary>
        /// Used only by the RequestPayload setting, which fills it from Request and passes it
        /// through the entity-replacing ParseResponse overload.
        /// </summary>
        private RecordWriter2 requestPayload = new RecordWriter2();
        /// <summary>
        /// The altMerchant... text fields are staging values from ReadSetting.
        /// PopulateTransactionRecord copies each one with a positive v() into altMerchant, so
        /// settings win over values loaded by ParseResponse.
        /// </summary>
        private TextBuffer altMerchantAddress = new TextBuffer();
        private TextBuffer altMerchantCity = new TextBuffer();
        private TextBuffer altMerchantCountryCode = new TextBuffer();
        private TextBuffer altMerchantCounty = new TextBuffer();
        private TextBuffer altMerchantName = new TextBuffer();
        private TextBuffer altMerchantState = new TextBuffer();
        private TextBuffer altMerchantZip = new TextBuffer();
        /// <summary>
        /// ExtractEmvCardData may rewrite this from the parser after removing tags 5A and 57, whose
        /// values it moves into emvAccountNumber and emvTrack2.
        /// </summary>
        private TextBuffer emvData = new TextBuffer();
        private TextBuffer cardSequenceNumber = new TextBuffer();
        private TextBuffer xCodeResponse = new TextBuffer();
        private TextBuffer serviceCode = new TextBuffer();
        private TextBuffer appExpirationDate = new TextBuffer();
        private TextBuffer carc = new TextBuffer();
        private TextBuffer processingIndicator = new TextBuffer();
        private TextBuffer processingInfo = new TextBuffer();
        /// <summary>
        /// emvAccountNumber and emvTrack2 are cleared at the start of each ExtractEmvCardData run.
        /// When set, they take priority over CardData in AddCardGroup and EncryptTarget.
        /// </summary>
        private TextBuffer emvAccountNumber = new TextBuffer();
        private TextBuffer emvTrack2 = new TextBuffer();
        /// <summary>
        /// Scratch buffer shared by GetTppId and GetVisaParts. Each starts by calling q() on it, so
        /// the two getters reuse the same buffer.
        /// </summary>
        private TextBuffer joinBuffer = new TextBuffer();
        /// <summary>
        /// Rebuilt on every GetPosEntryMode call.
        /// </summary>
        private TextBuffer posEntryMode = new TextBuffer();

        public GatewayTransaction(object owner, object context) : base(owner, context)
        {
        }

        /// <summary>
        /// Copies the inherited return status and return code into responseData before handing it
        /// out, so the caller sees them next to the parsed reply fields.
        /// </summary>
        public EmvTagSet SubmitKeyUpdate()
        {
            responseData.SetDatawireStatus(GetReturnStatus());
            responseData.SetDatawireReturnCode(GetReturnCode());
            return responseData;
        }

        public TransactionData GetTransactionNumber()
        {
            return transactionData;
        }

        public int GetIndustryType()
        {
            return reversalReason;
        }

        public int GetReversalKind()
        {
            return reversalKind;
        }

        public CardData2 GetCardData()
        {
            return CardData;
        }

        public string GetStan()
        {
            return stan.S();
        }

        public string GetBillingAddress()
        {
            return billingAddress.S();
        }

        public string GetBillingPostalCode()
        {
            return billingPostalCode.S();
        }

        public string GetTransactionAmount()
        {
            return transactionAmount.S();
        }

        /// <summary>
        /// Falls back to "840" when currencyCode.v() is not positive. ResetFields also seeds "840",
        /// so the fallback matters after ReadSetting or a loaded record stores an empty value.
        /// </summary>
        public string GetCurrencyCode()
        {
            if (currencyCode.v() > 0)
            {
                return currencyCode.S();
            }

            return "840";
        }

        public string GetCashBack()
        {
            return cashBack.S();
        }

        public string GetAltMerchantId()
        {
            return altMerchantId.S();
        }

        public Level2Data4 GetPurchaseCard()
        {
            return purchaseCard;
        }

        public string GetOrderNumber()
        {
            return orderNumber.S();
        }

        public string GetTerminalEntryCapability()
        {
            return terminalEntryCapability.S();
        }

        public int GetTerminalCardCapability()
        {
            return terminalCardCapability;
        }

        /// <summary>
        /// Forwards to the inherited value. The MerchID element and the Auth string in
        /// BuildXmlHeader use it.
        /// </summary>
        public string GetMerchantNumber()
        {
            return base.GetMerchantNumber();
        }

        /// <summary>
        /// Returns cardInputMode, the value behind the CardInputMode setting.
        /// </summary>
        public string GetMerchantId()
        {
            return cardInputMode.S();
        }

        /// <summary>
        /// Returns terminalPinCapability. Request TermID elements use base.GetTerminalId() instead.
        /// </summary>
        public string GetTerminalId()
        {
            return terminalPinCapability.S();
        }

        public string GetCustomerReference()
        {
            return customerReference.S();
        }

        public string GetDebitKsn()
        {
            return debitKsn.S();
        }

        public string GetReferenceNumber()
        {
            return referenceNumber.S();
        }

        public string GetEmvData()
        {
            return emvData.S();
        }

        /// <summary>
        /// Generates a value through AppendGeneratedValue(true) only while utcTransactionDate.v()
        /// is not positive. The first call fixes the stamp, so the common section,
        /// PopulateTransactionRecord and later calls all see the same value until something
        /// replaces it, such as OnTransactionResult.
        /// </summary>
        public string GetUtcTransactionDate()
        {
            if (!(utcTransactionDate.v() > 0))
            {
                AppendGeneratedValue(true, utcTransactionDate);
            }

            return utcTransactionDate.S();
        }

        /// <summary>
        /// Same lazy generation as GetUtcTransactionDate, but passes false to AppendGeneratedValue.
        /// </summary>
        public string GetLocalTransactionDate()
        {
            if (!(localTransactionDate.v() > 0))
            {
                AppendGeneratedValue(false, localTransactionDate);
            }

            return localTransactionDate.S();
        }

        protected internal string GetPaymentType()
        {
            return paymentType.S();
        }

        /// <summary>
        /// A comma goes in only when joinBuffer already has a positive v() and D of the next part
        /// is positive. So no comma precedes the first part or any part whose D is zero.
        /// </summary>
        public string GetTppId()
        {
            joinBuffer.q();
            for (int i = 0; i < tppIdParts.r(); i++)
            {
                if (joinBuffer.v() > 0 && ((IEngineAccess) this).D(tppIdParts.k(i)) > 0)
                {
                    joinBuffer.f(",");
                }

                joinBuffer.f(tppIdParts.k(i));
            }

            return joinBuffer.S();
        }

        /// <summary>
        /// Uses the same joining rule and shared buffer as GetTppId.
        /// </summary>
        public string GetVisaParts()
        {
            joinBuffer.q();
            for (int i = 0; i < visaParts.r(); i++)
            {
                if (joinBuffer.v() > 0 && ((IEngineAccess) this).D(visaParts.k(i)) > 0)
                {
                    joinBuffer.f(",");
                }

                joinBuffer.f(visaParts.k(i));
            }

            return joinBuffer.S();
        }

        /// <summary>
        /// A null argument resets the current card instead of clearing the reference, so CardData
        /// is never set to null here.
        /// </summary>
        public void SetCardData(CardData2 cardData)
        {
            if (cardData != null)
            {
                CardData = cardData;
            }
            else
            {
                CardData.ResetCard();
            }
        }

        /// <summary>
        /// Same null handling as SetCardData: null resets the existing purchase-card data.
        /// </summary>
        public void SetPurchaseCard(Level2Data4 level2Data)
        {
            if (level2Data != null)
            {
                purchaseCard = level2Data;
                return;
            }

            purchaseCard.Reset();
        }

        public void SetReversalReason(int value)
        {
            reversalReason = value;
        }

        public void SetReversalKind(int value)
        {
            reversalKind = value;
        }

        public void SetTerminalCardCapability(int value)
        {
            terminalCardCapability = value;
        }

        /// <summary>
        /// Forwards to SetMerchantNumber; terminalCardCapability is not touched.
        /// </summary>
        public void SetTerminalCardCapabilityText(string value)
        {
            SetMerchantNumber(value);
        }

        /// <summary>
        /// Stores into cardInputMode and returns the result of g.
        /// </summary>
        public int AppendMerchantId(string value)
        {
            return cardInputMode.g(value);
        }

        public int AppendTerminalId(string value)
        {
            return terminalPinCapability.g(value);
        }

        /// <summary>
        /// Stores the value into customerReference.
        /// </summary>
        public void ReadTransactionField(string value)
        {
            customerReference.g(value);
        }

        public void SetEmvData(string value)
        {
            emvData.g(value);
        }

        /// <summary>
        /// Passes 12 and 2 to FieldWriter.B. ValidateRequiredFields requires a positive v() here
        /// for every code except 17.
        /// </summary>
        public void SetReferenceNumber(string value)
        {
            FieldWriter.B(referenceNumber, value, 12, 2);
        }

        /// <summary>
        /// Passes 14, 14 and 2 to FieldWriter.D. When v() is not positive afterwards,
        /// GetUtcTransactionDate generates a value on first read.
        /// </summary>
        public void SetUtcTransactionDate(string value)
        {
            FieldWriter.D(utcTransactionDate, value, 14, 14, 2);
        }

        public void SetLocalTransactionDate(string value)
        {
            FieldWriter.D(localTransactionDate, value, 14, 14, 2);
        }

        public void SetBillingAddress(string value)
        {
            FieldWriter.W(billingAddress, value, 30);
        }

        public void SetOrderNumber(string value)
        {
            FieldWriter.W(orderNumber, value, 15);
        }

        public void SetTerminalEntryCapability(string value)
        {
            // Passes 2, 2 and 2 to FieldWriter.D. ResetFields sets "00" through this method.
            FieldWriter.D(terminalEntryCapability, value, 2, 2, 2);
        }

        protected internal void SetPaymentType(string value)
        {
            paymentType.g(value);
        }

        public void SetVoiceApprovalCode(string value)
        {
            FieldWriter.W(voiceApprovalCode, value, 8);
        }

        /// <summary>
        /// Goes through PadLeftTo with width 6. ValidateRequiredFields then requires stan.h() from
        /// 1 to 999999.
        /// </summary>
        public void SetStan(string value)
        {
            PadLeftTo(value, 6, stan);
        }

        public void SetBillingPostalCode(string value)
        {
            // Cleans in two steps: FieldWriter.D with " -" writes into a scratch buffer, then
            // FieldWriter.B with 9 and 1 stores that result.
            TextBuffer digits = new TextBuffer();
            FieldWriter.D(digits, value, " -");
            FieldWriter.B(billingPostalCode, digits.S(), 9, 1);
        }

        /// <summary>
        /// Accepts a value whose D is 0 or that IsValidAccountNumber accepts; anything else throws
        /// 593. The amount check in ValidateRequiredFields only applies when the request is
        /// validated.
        /// </summary>
        public void SetTransactionAmount(string value)
        {
            if (((IEngineAccess) this).D(value) == 0 || IsValidAccountNumber(value))
            {
                FieldWriter.W(transactionAmount, value, 12);
            }
            else
            {
                throw new EngineException(593,
                    "TransactionAmount must be formatted as a positive integer with an implied decimal point.");
            }
        }

        /// <summary>
        /// Names for 1 to 4; 0 maps to an empty string, and the bill-payment builders skip 0 before
        /// using this.
        /// </summary>
        public string GetBillPaymentTypeName()
        {
            switch (billPaymentType)
            {
                case 1:
                    return "Single";
                case 2:
                    return "Recurring";
                case 3:
                    return "Installment";
                case 4:
                    return "Deferred";
                default:
                    return "";
            }
        }

        public void SetBillPaymentType(int value)
        {
            // Accepts 0 through 4; for example 5 or -1 throws 593. ParseResponse and the
            // BillPaymentType setting also route through here, so a bad stored indicator throws
            // while loading.
            if (!(value < 0 ? false : value < 5))
            {
                throw new EngineException(593, "Invalid BillPaymentType.");
            }

            billPaymentType = value;
        }

        /// <summary>
        /// A null value, or one whose D is zero, stores an empty cashBack. Otherwise a value with D
        /// above 5 is rejected first, then a value IsValidAccountNumber rejects, both with 593.
        /// </summary>
        public void SetCashBack(string value)
        {
            if ((value != null && ((IEngineAccess) this).D(value) != 0))
            {
                if (((IEngineAccess) this).D(value) > 5)
                {
                    throw new EngineException(593, "CashBack cannot exceed 5 digits in length.");
                }

                if (!IsValidAccountNumber(value))
                {
                    throw new EngineException(593,
                        "CashBack must be numeric. Amounts are specified with an implied decimal.");
                }

                cashBack.g(value);
                return;
            }

            cashBack.g("");
        }

        /// <summary>
        /// Clears the list and calls D(3), then splits on commas. Part 0 is always stored; parts 1
        /// and 2 are stored only while splitter.u() is true. At most three O() calls are made, so
        /// later parts never reach the list.
        /// </summary>
        public void SetTppIdParts(string value)
        {
            CsvSplitter splitter = new CsvSplitter();
            tppIdParts.c();
            tppIdParts.D(3);
            splitter.D(value, ",");
            tppIdParts.L(0, splitter.O());
            if (splitter.u())
            {
                tppIdParts.L(1, splitter.O());
            }

            if (splitter.u())
            {
                tppIdParts.L(2, splitter.O());
            }
        }

        /// <summary>
        /// Same three-part split as SetTppIdParts, into visaParts.
        /// </summary>
        public void SetVisaParts(string value)
        {
            CsvSplitter splitter = new CsvSplitter();
            visaParts.c();
            visaParts.D(3);
            splitter.D(value, ",");
            visaParts.L(0, splitter.O());
            if (splitter.u())
            {
                visaParts.L(1, splitter.O());
            }

            if (splitter.u())
            {
                visaParts.L(2, splitter.O());
            }
        }

        /// <summary>
        /// Non-empty values must have D from 11 to 20, otherwise 593 is thrown. Shorter ones get F
        /// characters in front until 20 is reached; for example D of 16 adds four Fs before the
        /// value. Null or D of zero stores an empty KSN.
        /// </summary>
        public int SetDebitKsn(string value)
        {
            if ((value != null && ((IEngineAccess) this).D(value) != 0))
            {
                if (((IEngineAccess) this).D(value) > 20 || ((IEngineAccess) this).D(value) <= 10)
                {
                    throw new EngineException(593, "DebitKSN must be 20 characters in length.");
                }

                debitKsn.q();
                if (((IEngineAccess) this).D(value) < 20)
                {
                    for (int i = 0; i < (20 - ((IEngineAccess) this).D(value)); i++)
                    {
                        debitKsn.f("F");
                    }
                }

                return debitKsn.f(value);
            }

            return debitKsn.g("");
        }

        /// <summary>
        /// Runs the base reset first, then restores this class's defaults, and ends with
        /// TransactionCode 1 and both reversal fields 0. ResetTransactionFields runs after the
        /// field defaults, so the previous response and transArmor values are cleared too.
        /// </summary>
        public override int ResetState()
        {
            base.ResetState();
            SetPlatform(3);
            CardData.ResetCard();
            SetPaymentType("Credit");
            SetIndustryType(1);
            SetUrl("https://staging1.datawire.net/sd/");
            SetTppIdParts("YOUR_TPP_ID");
            stan.q();
            purchaseCard.Reset();
            transactionData.Reset();
            altMerchant.Reset();
            referenceNumber.q();
            emvData.q();
            D("");
            SetOrderNumber("");
            SetUtcTransactionDate("");
            SetLocalTransactionDate("");
            transArmorToken.q();
            SetCashBack("");
            SetBillingAddress("");
            SetBillingPostalCode("");
            SetTransactionAmount("");
            ResetTransactionFields();
            tppIdParts.c();
            visaParts.c();
            TransactionCode = 1;
            reversalReason = 0;
            reversalKind = 0;
            return 0;
        }

        /// <summary>
        /// Each Run method follows this pattern: set TransactionCode, then ExecuteTransaction,
        /// which always returns 0; failures surface as exceptions from the calls inside it.
        /// </summary>
        public int RunAuthorization()
        {
            TransactionCode = 1;
            return ExecuteTransaction();
        }

        public int RunBalanceInquiry()
        {
            TransactionCode = 6;
            return ExecuteTransaction();
        }

        public int RunCompletion()
        {
            TransactionCode = 2;
            return ExecuteTransaction();
        }

        public int RunRefund()
        {
            TransactionCode = 5;
            return ExecuteTransaction();
        }

        public int RunReversal()
        {
            TransactionCode = 7;
            return ExecuteTransaction();
        }

        public int RunSale()
        {
            TransactionCode = 3;
            return ExecuteTransaction();
        }

        public int RunVerification()
        {
            TransactionCode = 4;
            return ExecuteTransaction();
        }

        /// <summary>
        /// Serializes transactionData into rawResponse on every call, so the result reflects the
        /// current record, including changes made after ParseResponse.
        /// </summary>
        public string GetRawResponse()
        {
            transactionData.WriteXml(rawResponse);
            return rawResponse.S();
        }

        /// <summary>
        /// Loads a stored record for a follow-up. Input with D of zero or less is ignored. The XML
        /// is read into transactionData, and each non-empty stored field is copied into the live
        /// fields; integer fields use -1 to mean absent.
        /// </summary>
        public void ParseResponse(string value)
        {
            if (((IEngineAccess) this).D(value) <= 0)
            {
                return;
            }

            rawResponse.g(value);
            transactionData.ReadXml(value);
            if (((IEngineAccess) this).D(transactionData.Payment()) > 0)
            {
                paymentType.g(transactionData.Payment());
            }

            if (((IEngineAccess) this).D(transactionData.MerchantName()) > 0)
            {
                altMerchant.SetMerchantName(transactionData.MerchantName());
            }

            if (((IEngineAccess) this).D(transactionData.MerchantAddress()) > 0)
            {
                altMerchant.SetMerchantAddress(transactionData.MerchantAddress());
            }

            if (((IEngineAccess) this).D(transactionData.MerchantCity()) > 0)
            {
                altMerchant.SetMerchantCity(transactionData.MerchantCity());
            }

            if (((IEngineAccess) this).D(transactionData.MerchantState()) > 0)
            {
                altMerchant.SetMerchantState(transactionData.MerchantState());
            }

            if (((IEngineAccess) this).D(transactionData.MerchantCounty()) > 0)
            {
                altMerchant.SetMerchantCounty(transactionData.MerchantCounty());
            }

            if (((IEngineAccess) this).D(transactionData.MerchantPostalCode()) > 0)
            {
                altMerchant.SetMerchantPostalCode(transactionData.MerchantPostalCode());
            }

            if (((IEngineAccess) this).D(transactionData.MerchantCountry()) > 0)
            {
                altMerchant.SetMerchantCountry(transactionData.MerchantCountry());
            }

            // A stored value other than -1 goes through SetBillPaymentType, which throws for
            // anything outside 0 to 4.
            if (transactionData.BillPaymentTxnInd() != -1)
            {
                SetBillPaymentType(transactionData.BillPaymentTxnInd());
            }

            if (((IEngineAccess) this).D(transactionData.SecurityLevel()) > 0)
            {
                SetSecurityLevel(transactionData.SecurityLevel());
            }

            if (((IEngineAccess) this).D(transactionData.TokenType()) > 0)
            {
                transArmorTokenType.g(transactionData.TokenType());
            }

            if (((IEngineAccess) this).D(transactionData.Token()) > 0)
            {
                transArmorToken.g(transactionData.Token());
            }

            if (((IEngineAccess) this).D(transactionData.XCodeResponse()) > 0)
            {
                xCodeResponse.g(transactionData.XCodeResponse());
            }

            if (((IEngineAccess) this).D(transactionData.Aci()) > 0)
            {
                aci.g(transactionData.Aci());
            }

            if (((IEngineAccess) this).D(transactionData.AddAmtCashback()) > 0)
            {
                cashBack.g(transactionData.AddAmtCashback());
            }

            // An amount already set on this object wins. The stored TxnAmt is used only when
            // transactionAmount.v() is not positive.
            if (transactionAmount.v() <= 0)
            {
                transactionAmount.g(transactionData.TxnAmt());
            }

            if (((IEngineAccess) this).D(transactionData.TxnCurrency()) > 0)
            {
                currencyCode.g(transactionData.TxnCurrency());
            }

            if (((IEngineAccess) this).D(transactionData.Aci()) > 0)
            {
                aci.g(transactionData.Aci());
            }

            if (((IEngineAccess) this).D(transactionData.AcctNum()) > 0)
            {
                CardData.SetAccountNumber(transactionData.AcctNum());
            }

            if (transactionData.ExpYear() != -1)
            {
                CardData.SetExpirationYear(transactionData.ExpYear());
            }

            if (transactionData.ExpMonth() != -1)
            {
                CardData.SetExpirationMonth(transactionData.ExpMonth());
            }

            // The last absent-check returns early, so the entry data source is copied only when it
            // is not -1.
            if (transactionData.CardEntryDataSource() == -1)
            {
                return;
            }

            CardData.SetEntryDataSource(transactionData.CardEntryDataSource());
        }

        /// <summary>
        /// Each block matches the name with field.c(name). When field.y() is true it returns the
        /// current value; otherwise it stores field.c(), or field.Q() or field.I() for numeric and
        /// boolean settings, and returns "". Names that match nothing here go to base.ReadSetting.
        /// </summary>
        protected internal override string ReadSetting(FieldReader field)
        {
            if (field.c("CurrencyCode"))
            {
                if (field.y())
                {
                    return currencyCode.S();
                }

                currencyCode.g(field.c());
                return "";
            }

            if (field.c("MerchantCategoryCode"))
            {
                if (field.y())
                {
                    return merchantCategoryCode.S();
                }

                merchantCategoryCode.g(field.c());
                return "";
            }

            if (field.c("AltMerchantAddress"))
            {
                if (field.y())
                {
                    return altMerchantAddress.S();
                }

                altMerchantAddress.g(field.c());
                return "";
            }

            if (field.c("AltMerchantCity"))
            {
                if (field.y())
                {
                    return altMerchantCity.S();
                }

                altMerchantCity.g(field.c());
                return "";
            }

            if (field.c("AltMerchantCountryCode"))
            {
                if (field.y())
                {
                    return altMerchantCountryCode.S();
                }

                altMerchantCountryCode.g(field.c());
                return "";
            }

            if (field.c("AltMerchantCounty"))
            {
                if (field.y())
                {
                    return altMerchantCounty.S();
                }

                altMerchantCounty.g(field.c());
                return "";
            }

            if (field.c("AltMerchantName"))
            {
                if (field.y())
                {
                    return altMerchantName.S();
                }

                altMerchantName.g(field.c());
                return "";
            }

            if (field.c("AltMerchantState"))
            {
                if (field.y())
                {
                    return altMerchantState.S();
                }

                altMerchantState.g(field.c());
                return "";
            }

            if (field.c("AltMerchantZip"))
            {
                if (field.y())
                {
                    return altMerchantZip.S();
                }

                altMerchantZip.g(field.c());
                return "";
            }

            if (field.c("CardType"))
            {
                if (field.y())
                {
                    return "" + cardType;
                }

                cardType = field.Q();
                return "";
            }

            // Matching this name always calls RequestToken with the card's entry source and
            // account number, whatever field.y() says, and returns "".
            if (field.c("GetTransArmorToken"))
            {
                RequestToken(CardData.EntryDataSource(), CardData.AccountNumber(), false);
                return "";
            }

            if (field.c("TransArmorTokenType"))
            {
                if (field.y())
                {
                    return transArmorTokenType.S();
                }

                transArmorTokenType.g(field.c());
                return "";
            }

            if (field.c("ACI"))
            {
                if (field.y())
                {
                    return aci.S();
                }

                aci.g(field.c());
                return "";
            }

            if (field.c("POSConditionCode"))
            {
                if (field.y())
                {
                    return posConditionCode.S();
                }

                posConditionCode.g(field.c());
                return "";
            }

            if (field.c("POSID"))
            {
                if (field.y())
                {
                    return posId.S();
                }

                posId.g(field.c());
                return "";
            }

            if (field.c("TerminalEntryCapability"))
            {
                if (field.y())
                {
                    return GetTerminalEntryCapability();
                }

                SetTerminalEntryCapability(field.c());
                return "";
            }

            if (field.c("TerminalCardCapability"))
            {
                if (field.y())
                {
                    return "" + GetTerminalCardCapability();
                }

                SetTerminalCardCapability(field.Q());
                return "";
            }

            if (field.c("DeviceTypeIndicator"))
            {
                if (field.y())
                {
                    return "" + deviceTypeIndicator.S();
                }

                deviceTypeIndicator.g(field.c());
                return "";
            }

            // Has only the field.y() branch. Otherwise the name keeps being tested against the
            // later cases and ends in base.ReadSetting.
            if (field.c("AuthSource"))
            {
                if (field.y())
                {
                    return "" + authSource.S();
                }
            }

            if (field.c("TerminalTaxCapability"))
            {
                if (field.y())
                {
                    return "" + terminalTaxCapability;
                }

                terminalTaxCapability = field.Q();
                return "";
            }

            // Reading returns transArmor.a() rather than transArmorToken. Writing stores the value
            // in transArmorToken and passes it to transArmor.r, so AddSecurityGroup and transArmor
            // both see it.
            if (field.c("TransArmorToken"))
            {
                if (field.y())
                {
                    return transArmor.a();
                }

                transArmorToken.g(field.c());
                transArmor.r(transArmorToken.S());
                return "";
            }

            // Writing goes through SetBillPaymentType, so out-of-range values throw 593.
            if (field.c("BillPaymentType"))
            {
                if (field.y())
                {
                    return "" + billPaymentType;
                }

                SetBillPaymentType(field.Q());
                return "";
            }

            if (field.c("VoiceApprovalCode"))
            {
                if (field.y())
                {
                    return voiceApprovalCode.S();
                }

                SetVoiceApprovalCode(field.c());
                return "";
            }

            // The field.y() branch fills requestPayload from Request.h() and Request.J(), runs the
            // entity-replacing ParseResponse overload on it, and returns its c(). Like AuthSource,
            // it has no store branch.
            if (field.c("RequestPayload"))
            {
                if (field.y())
                {
                    requestPayload.p(Request.h(), Request.J());
                    ParseResponse(requestPayload);
                    return requestPayload.c();
                }
            }

            if (field.c("CardInputMode"))
            {
                if (field.y())
                {
                    return GetMerchantId();
                }

                AppendMerchantId(field.c());
                return "";
            }

            if (field.c("TerminalPinCapability"))
            {
                if (field.y())
                {
                    return GetTerminalId();
                }

                AppendTerminalId(field.c());
                return "";
            }

            if (field.c("LocalTransactionDate"))
            {
                if (field.y())
                {
                    return GetLocalTransactionDate();
                }

                SetLocalTransactionDate(field.c());
                return "";
            }

            if (field.c("UTCTransactionDate"))
            {
                if (field.y())
                {
                    return GetUtcTransactionDate();
                }

                SetUtcTransactionDate(field.c());
                return "";
            }

            // The condition is inverted, so every name other than SupportPINLessDebit goes to the
            // base class before the boolean handling below.
            if (!field.c("SupportPINLessDebit"))
            {
                return base.ReadSetting(field);
            }

            if (field.y())
            {
                return "" + supportPinlessDebit;
            }

            supportPinlessDebit = field.I();
            return "";
        }

        /// <summary>
        /// Writes nothing and returns 0.
        /// </summary>
        public override int WriteRequestBody(RecordWriter2 writer)
        {
            return 0;
        }

        /// <summary>
        /// Checks run in a fixed order, and each throws 593 with its own message, so only the first
        /// failing rule is reported. The inherited checks run only after all of these pass.
        /// </summary>
        public override int ValidateRequiredFields()
        {
            // For base industry types 1, 2, 4 and 6, a reversal with reason 0 is accepted only
            // with reversalKind 0 or 3.
            if (base.GetIndustryType() == 1 || base.GetIndustryType() == 2 || base.GetIndustryType() == 6 ||
                base.GetIndustryType() == 4)
            {
                if (TransactionCode == 7 && reversalReason == 0 && reversalKind != 0 && reversalKind != 3)
                {
                    throw new EngineException(593, "Unsupported ReversalTransactionType.");
                }
            }

            // Code 17 is the only code that may go without a reference number.
            if (!(TransactionCode == 17 || referenceNumber.v() > 0))
            {
                throw new EngineException(593, "ReferenceNumber must be specified.");
            }

            // Prepaid payments are exempt. Otherwise a card for which IsCardPresent is true must
            // have an account number with positive D.
            if ((!paymentType.l("Prepaid") && CardData.IsCardPresent()) && ((IEngineAccess) this).D(CardData.AccountNumber()) <= 0)
            {
                throw new EngineException(593, "Card number must be specified.");
            }

            if (stan.h() < 1 || stan.h() > 999999)
            {
                throw new EngineException(593, "STAN must between 000001 to 999999.");
            }

            // Verification with card type code 3 needs either a billing address or a billing
            // postal code with positive D.
            if (TransactionCode == 4 && GetCardTypeCode() == 3 &&
                ((IEngineAccess) this).D(GetBillingAddress()) <= 0 &&
                ((IEngineAccess) this).D(GetBillingPostalCode()) <= 0)
            {
                throw new EngineException(593,
                    "For American Express Verification transactions either customer zip or customer address is required.");
            }

            // A Completion needs five values from the original transaction in transactionData plus
            // a positive TxnAmt there. Every Completion therefore depends on a loaded record, a
            // prior reply or a voice approval record.
            if (TransactionCode == 2)
            {
                if ((((IEngineAccess) this).D(transactionData.LocalDateTime()) <= 0 ||
                     ((IEngineAccess) this).D(transactionData.TranDateTime()) <= 0 ||
                     ((IEngineAccess) this).D(transactionData.Stan()) <= 0 ||
                     ((IEngineAccess) this).D(transactionData.AuthId()) <= 0) ||
                    ((IEngineAccess) this).D(transactionData.RespCode()) <= 0)
                {
                    throw new EngineException(593,
                        "The OrigRespCode, OrigAuthID, OrigSTAN, OrigTranDateTime and OrigLocalDateTime must be specified.");
                }

                if (((IEngineAccess) this).D(transactionData.TxnAmt()) <= 0)
                {
                    throw new EngineException(593, "The additional amount must be specified.");
                }
            }
            else if (TransactionCode == 7)
            {
                if (((IEngineAccess) this).D(transactionData.LocalDateTime()) <= 0 ||
                    ((IEngineAccess) this).D(transactionData.TranDateTime()) <= 0 ||
                    ((IEngineAccess) this).D(transactionData.Stan()) <= 0)
                {
                    throw new EngineException(593,
                        "The OrigSTAN, OrigTranDateTime and OrigLocalDateTime must be specified.");
                }

                if (reversalReason != 1 && ((IEngineAccess) this).D(transactionData.RespCode()) <= 0)
                {
                    throw new EngineException(593, "The OrigRespCode must be specified.");
                }
            }

            // With CvvPresence 1, D of CardData.CardholderName() must be non-zero. AddCardGroup
            // sends that same value as CCVData.
            if (CardData.IsCardPresent() && CardData.CvvPresence() == 1 && ((IEngineAccess) this).D(CardData.CardholderName()) == 0)
            {
                throw new EngineException(593, "CVVData must be specified.");
            }

            // Balance inquiry (6), verification (4) and code 17 may go without an amount.
            // Verification must also have an h() of zero, checked below.
            if (TransactionCode != 6 && TransactionCode != 4 && TransactionCode != 17 && transactionAmount.h() == 0)
            {
                throw new EngineException(593, "TransactionAmount must be specified.");
            }

            // The currency code passes when its v() is 0 or 3, or when FieldWriter.Z accepts it.
            if (currencyCode.v() != 0 && currencyCode.v() != 3 && !FieldWriter.Z(currencyCode.S()))
            {
                throw new EngineException(593, "CurrencyCode must be three digits in length.");
            }

            if (TransactionCode == 4 && !CardData.IsCardPresent())
            {
                throw new EngineException(593, "Card data for VerifyCard must be manually keyed.");
            }

            if (TransactionCode == 4 && transactionAmount.h() > 0)
            {
                throw new EngineException(593, "VerifyCard transactions require a TransactionAmount of 0.");
            }

            // For card type code 4, cashBack.h() may not exceed 10000.
            if (GetCardTypeCode() == 4 && cashBack.h() > 10000)
            {
                throw new EngineException(593, "The Cashback amount for Discover cannot be greater than $100.00.");
            }

            // Tokenized follow-ups (a complete record and a non-zero transArmor.W()) need a stored
            // token, because AddCardGroup then leaves out AcctNum.
            if (UsesTokenization() && transArmorToken.v() <= 0)
            {
                throw new EngineException(593, "The TransArmorToken must be specified.");
            }

            return base.ValidateRequiredFields();
        }

        /// <summary>
        /// Written straight into request rather than through AppendGroup, so this section is always
        /// present. The date and STAN getters called here may generate the timestamps on first use.
        /// Code 16 skips the reference, order and terminal-capability elements.
        /// </summary>
        protected internal virtual void AddCommonGroup(TextBuffer request)
        {
            request.f("<CommonGrp>");
            FieldWriter.p(request, "PymtType", GetPaymentType());
            if (TransactionCode == 7)
            {
                FieldWriter.p(request, "ReversalInd", GetReversalIndicator());
            }

            FieldWriter.p(request, "TxnType", GetTransactionTypeName());
            FieldWriter.p(request, "LocalDateTime", GetLocalTransactionDate());
            FieldWriter.p(request, "TrnmsnDateTime", GetUtcTransactionDate());
            FieldWriter.p(request, "STAN", GetStan());
            if (TransactionCode != 16)
            {
                FieldWriter.p(request, "RefNum", GetReferenceNumber());
                FieldWriter.p(request, "OrderNum", orderNumber.S());
            }

            FieldWriter.p(request, "TPPID", GetTppId());
            FieldWriter.p(request, "TermID", base.GetTerminalId());
            FieldWriter.p(request, "MerchID", GetMerchantNumber());
            if (paymentType.l("Prepaid"))
            {
                FieldWriter.p(request, "AltMerchID", GetAltMerchantId());
            }

            if (TransactionCode != 16)
            {
                FieldWriter.p(request, "MerchCatCode", merchantCategoryCode.S());
                FieldWriter.p(request, "POSEntryMode", GetPosEntryMode());
                FieldWriter.p(request, "POSCondCode", GetPosConditionCode());
                FieldWriter.p(request, "TermCatCode", GetTerminalCategoryCode());
                FieldWriter.p(request, "TermEntryCapablt", GetTerminalEntryCapability());
                // Balance inquiry and verification always send "000" here, whatever
                // transactionAmount holds.
                FieldWriter.p(request, "TxnAmt",
                    ((TransactionCode == 6 || TransactionCode == 4) ? "000" : GetTransactionAmount()));
                FieldWriter.p(request, "TxnCrncy", GetCurrencyCode());
                FieldWriter.p(request, "TermLocInd", "0");
                FieldWriter.h(request, "CardCaptCap", GetTerminalCardCapability());
            }

            FieldWriter.p(request, "GroupID", base.GetGroupId());
            // POSID is sent only for codes 1, 2, 3, 5 and 7, and only when the POS condition is
            // not 04, 08 or 59. Those include the values GetPosConditionCode forces for recurring
            // bill payments and base industry types 4 and 6.
            if (((TransactionCode == 1 || TransactionCode == 2) || TransactionCode == 3) || TransactionCode == 5 ||
                TransactionCode == 7)
            {
                string posCondition = GetPosConditionCode();
                if ((CompareText(posCondition, "04") != 0 && CompareText(posCondition, "08") != 0) && CompareText(posCondition, "59") != 0)
                {
                    FieldWriter.p(request, "POSID", posId.S());
                }
            }

            // SettleInd "1" is sent for reversals with reason 3, or for a Credit authorization
            // with supportPinlessDebit set.
            if ((TransactionCode == 7 && reversalReason == 3) ||
                (supportPinlessDebit && paymentType.l("Credit") && TransactionCode == 1))
            {
                FieldWriter.p(request, "SettleInd", "1");
            }

            if (supportPinlessDebit && paymentType.l("Credit") &&
                (TransactionCode == 1 || TransactionCode == 3 || TransactionCode == 5))
            {
                FieldWriter.p(request, "PLPOSDebitFlg", "1");
            }

            request.f("</CommonGrp>");
        }

        /// <summary>
        /// Builds into a scratch buffer started with g and passes it to AppendGroup, so the section
        /// appears only when the merchant values push it past AppendGroup's threshold. Only codes
        /// 1, 2, 3, 5 and 7 build it at all.
        /// </summary>
        protected internal virtual void AddAltMerchantGroup(TextBuffer request)
        {
            TextBuffer group = new TextBuffer();
            if (((TransactionCode == 1 || TransactionCode == 2) || TransactionCode == 3) || TransactionCode == 5 ||
                TransactionCode == 7)
            {
                group.g("<AltMerchNameAndAddrGrp>");
                FieldWriter.p(group, "MerchName", altMerchant.MerchantName());
                FieldWriter.p(group, "MerchAddr", altMerchant.MerchantAddress());
                FieldWriter.p(group, "MerchCity", altMerchant.MerchantCity());
                FieldWriter.p(group, "MerchState", altMerchant.MerchantState());
                FieldWriter.p(group, "MerchCnty", altMerchant.MerchantCounty());
                FieldWriter.p(group, "MerchPostalCode", altMerchant.MerchantPostalCode());
                FieldWriter.p(group, "MerchCtry", altMerchant.MerchantCountry());
                group.f("</AltMerchNameAndAddrGrp>");
                AppendGroup(request, group, "<AltMerchNameAndAddrGrp>");
            }
        }

        /// <summary>
        /// Chooses between raw card data and tokenized data. The outer test sends raw data unless
        /// transArmor.W() is 1, or 2 with a stored token, while transactionData is not complete. In
        /// that tokenized case only the expiry date is sent, and only when W() is not 2 and an
        /// account number exists. Credit card-type and CVV elements follow either way.
        /// </summary>
        protected internal virtual void AddCardGroup(TextBuffer request)
        {
            TextBuffer group = new TextBuffer();
            group.f("<CardGrp>");
            TextBuffer track = new TextBuffer();
            if (!((transArmor.W() == 1 || (transArmor.W() == 2 && transArmorToken.v() > 0)) &&
                  !transactionData.IsComplete()))
            {
                // EBT payments refuse track 1 data with 593.
                if (CardData.HasTrack1Data() && paymentType.l("EBT"))
                {
                    throw new EngineException(593, "Cannot use Track1.");
                }

                // For follow-ups with Track1 content but no present card, ReloadFromTrack1 runs
                // before the branch below, so that branch sees the reloaded CardData.
                if (((TransactionCode == 2 || TransactionCode == 7) && !CardData.IsCardPresent()) &&
                    ((IEngineAccess) this).D(CardData.Track1()) > 0)
                {
                    CardData.ReloadFromTrack1();
                }

                // The account path is used for a present card and for every Completion or
                // Reversal. AcctNum is left out when UsesTokenization is true, and an
                // EMV-extracted account number wins over CardData.
                if (CardData.IsCardPresent() || TransactionCode == 2 || TransactionCode == 7)
                {
                    if (!UsesTokenization())
                    {
                        FieldWriter.p(group, "AcctNum",
                            ((emvAccountNumber.v() > 0) ? emvAccountNumber.S() : CardData.AccountNumber()));
                    }

                    FieldWriter.p(group, "CardExpiryDate", CardData.ExpiryWithCenturyPrefix());
                }
                else if (CardData.HasTrack1Data())
                {
                    track.q();
                    AppendTrackData(CardData.Track1(), track);
                    FieldWriter.p(group, "Track1Data", track.S());
                }
                else if (CardData.HasTrack2Data())
                {
                    // An extracted emvTrack2 is used as is; otherwise the text goes through
                    // AppendTrackData.
                    if (emvTrack2.v() > 0)
                    {
                        track.tH(emvTrack2);
                    }
                    else
                    {
                        track.q();
                        AppendTrackData(CardData.Track1(), track);
                    }

                    FieldWriter.p(group, "Track2Data", track.S());
                }
            }
            else if (transArmor.W() != 2 && ((IEngineAccess) this).D(CardData.AccountNumber()) > 0)
            {
                FieldWriter.p(group, "CardExpiryDate", CardData.ExpiryWithCenturyPrefix());
            }

            // Only Credit requests carry these. A CardType stored in transactionData wins over the
            // computed name, so a follow-up keeps the original brand. AVS and CCV result codes are
            // repeated only on Completion.
            if (paymentType.l("Credit"))
            {
                TextBuffer cardTypeName = new TextBuffer();
                if (((IEngineAccess) this).D(transactionData.CardType()) > 0)
                {
                    cardTypeName.g(transactionData.CardType());
                }
                else
                {
                    cardTypeName.g(GetCardTypeName());
                }

                FieldWriter.p(group, "CardType", cardTypeName.S());
                if (TransactionCode == 2 && ((IEngineAccess) this).D(transactionData.AvsResultCode()) > 0)
                {
                    FieldWriter.p(group, "AVSResultCode", transactionData.AvsResultCode());
                }

                if ((TransactionCode == 1 || TransactionCode == 3 || TransactionCode == 4 || TransactionCode == 6) &&
                    CardData.CvvPresence() != 0)
                {
                    FieldWriter.p(group, "CCVInd", GetCcvIndicator());
                    FieldWriter.p(group, "CCVData", CardData.CardholderName());
                }

                if (TransactionCode == 2 && ((IEngineAccess) this).D(transactionData.CvvResultCode()) > 0)
                {
                    FieldWriter.p(group, "CCVResultCode", transactionData.CvvResultCode());
                }
            }

            group.f("</CardGrp>");
            AppendGroup(request, group, "<CardGrp>");
        }

        /// <summary>
        /// Collects up to four AddtlAmtGrp blocks in one buffer and writes them with request.Q
        /// instead of AppendGroup, so a block stays even when it holds only its wrapper. A
        /// Completion with a stored TxnAmt, for example, gets a FirstAuthAmt block and a
        /// TotalAuthAmt block with the same amount.
        /// </summary>
        protected internal void AddAdditionalAmountGroup(TextBuffer request)
        {
            TextBuffer group = new TextBuffer();
            if (TransactionCode == 2 || (TransactionCode == 7 && reversalReason == 3))
            {
                group.f("<AddtlAmtGrp>");
                if (((IEngineAccess) this).D(transactionData.TxnAmt()) > 0)
                {
                    FieldWriter.p(group, "AddAmt", transactionData.TxnAmt());
                    FieldWriter.p(group, "AddAmtCrncy", GetCurrencyCode());
                    FieldWriter.p(group, "AddAmtType", "FirstAuthAmt");
                }

                group.f("</AddtlAmtGrp>");
            }

            if (TransactionCode == 2 || TransactionCode == 7)
            {
                group.f("<AddtlAmtGrp>");
                if (((IEngineAccess) this).D(transactionData.TxnAmt()) > 0)
                {
                    FieldWriter.p(group, "AddAmt", transactionData.TxnAmt());
                    FieldWriter.p(group, "AddAmtCrncy", GetCurrencyCode());
                    FieldWriter.p(group, "AddAmtType", "TotalAuthAmt");
                }

                // The partial-approval flag sits inside the TotalAuthAmt block when
                // IsPartialReversal is true (code 7, reason 1) and reversalKind is not 2.
                if (IsPartialReversal() && reversalKind != 2)
                {
                    FieldWriter.p(group, "PartAuthrztnApprvlCapablt", (GetAllowPartialAuths() ? "1" : "0"));
                }

                group.f("</AddtlAmtGrp>");
            }

            // Cashback goes only on codes 1, 2 and 3 when both cashBack.v() and cashBack.h() are
            // positive. For card type code 4 on Credit, an h() above the transaction amount's h()
            // throws 593.
            if (((TransactionCode == 1 || TransactionCode == 3) || TransactionCode == 2) && cashBack.v() > 0 &&
                cashBack.h() > 0)
            {
                if (GetCardTypeCode() == 4 && paymentType.c("Credit") && cashBack.h() > transactionAmount.h())
                {
                    throw new EngineException(593,
                        "The Cashback amount for Discover must be less than the purchase amount.");
                }

                group.f("<AddtlAmtGrp>");
                FieldWriter.p(group, "AddAmt", cashBack.S());
                FieldWriter.p(group, "AddAmtCrncy", GetCurrencyCode());
                FieldWriter.p(group, "AddAmtType", "Cashback");
                group.f("</AddtlAmtGrp>");
            }

            // Codes 1 and 3 (and 13 and 14) always advertise partial-approval support, taken from
            // GetAllowPartialAuths.
            if ((TransactionCode == 1 || TransactionCode == 3) || TransactionCode == 13 || TransactionCode == 14)
            {
                group.f("<AddtlAmtGrp>");
                FieldWriter.p(group, "PartAuthrztnApprvlCapablt", (GetAllowPartialAuths() ? "1" : "0"));
                group.f("</AddtlAmtGrp>");
            }

            request.Q(group.S(), group.v());
        }

        /// <summary>
        /// Emitted only when transArmor.W() is 1 or 2, directly into request. The encryption
        /// elements come only when W() is 1, except on Completions and on reversals whose reason is
        /// not 1; the token type and token are always included.
        /// </summary>
        protected internal virtual void AddSecurityGroup(TextBuffer request)
        {
            if (transArmor.W() == 1 || transArmor.W() == 2)
            {
                request.f("<TAGrp>");
                FieldWriter.p(request, "SctyLvl", GetSecurityLevel());
                if (transArmor.W() == 1 && TransactionCode != 2 &&
                    !(TransactionCode == 7 && reversalReason != 1))
                {
                    RecordWriter2 block = new RecordWriter2();
                    RecordWriter2 target = new RecordWriter2();
                    FieldWriter.p(request, "EncrptType", "RSA");
                    // EncryptTarget fills both writers before their c() values are written, and it
                    // throws 532 when the card has no usable source.
                    EncryptTarget(block, target);
                    FieldWriter.p(request, "EncrptTrgt", target.c());
                    FieldWriter.p(request, "KeyID", transArmor.f());
                    FieldWriter.p(request, "EncrptBlock", block.c());
                }

                FieldWriter.p(request, "TknType", transArmorTokenType.S());
                FieldWriter.p(request, "Tkn", transArmorToken.S());
                request.f("</TAGrp>");
            }
        }

        /// <summary>
        /// Only card type codes 1 and 7 get this section. ACI is fixed to "Y" for authorizations
        /// and sales and repeated from the stored aci for follow-ups.
        /// </summary>
        protected internal void AddVisaGroup(TextBuffer request)
        {
            TextBuffer group = new TextBuffer();
            if (1 == GetCardTypeCode() || 7 == GetCardTypeCode())
            {
                group.g("<VisaGrp>");
                if (TransactionCode == 1 || TransactionCode == 3)
                {
                    FieldWriter.p(group, "ACI", "Y");
                }
                else if (TransactionCode == 2 || TransactionCode == 7)
                {
                    FieldWriter.p(group, "ACI", aci.S());
                }

                if (billPaymentType != 0 && (TransactionCode == 1 || TransactionCode == 3 || TransactionCode == 2 ||
                                             TransactionCode == 7))
                {
                    FieldWriter.p(group, "MrktSpecificDataInd", "BillPayment");
                }

                if (TransactionCode == 2)
                {
                    FieldWriter.p(group, "CardLevelResult", transactionData.CardLevelResult());
                }

                if (TransactionCode == 2 || TransactionCode == 7)
                {
                    FieldWriter.p(group, "TransID", transactionData.TransactionId());
                }

                // For codes 4 and 6 each loop stops at the first part with D of zero. VisaBID
                // comes from part.o(0, part.v() - 12) and VisaAUAR from part.tV(part.v() - 12);
                // for example, a part with v() of 20 passes 8 to both.
                if (TransactionCode == 4 || TransactionCode == 6)
                {
                    TextBuffer part = new TextBuffer();
                    for (int i = 0; i < visaParts.r() && ((IEngineAccess) this).D(visaParts.k(i)) > 0; i++)
                    {
                        part.g(visaParts.k(i));
                        part.o(0, part.v() - 12);
                        FieldWriter.p(group, "VisaBID", part.S());
                    }

                    for (int i2 = 0; i2 < visaParts.r() && ((IEngineAccess) this).D(visaParts.k(i2)) > 0; i2++)
                    {
                        part.g(visaParts.k(i2));
                        FieldWriter.p(group, "VisaAUAR", part.tV(part.v() - 12));
                    }
                }

                if ((TransactionCode == 1 || TransactionCode == 3) || IsPartialReversal())
                {
                    // -1 (the ResetFields default) leaves TaxAmtCapablt out. Any value other than
                    // 0 or 1 throws 593 while the request is being built.
                    if (-1 != terminalTaxCapability)
                    {
                        if (terminalTaxCapability != 0 && terminalTaxCapability != 1)
                        {
                            throw new EngineException(593, "Invalid Tax Amount Capability.");
                        }

                        FieldWriter.h(group, "TaxAmtCapablt", terminalTaxCapability);
                    }
                }

                group.f("</VisaGrp>");
                AppendGroup(request, group, "<VisaGrp>");
            }
        }

        /// <summary>
        /// Only card type code 2. BanknetData, CCVErrorCode and POSEntryModeChg come from the
        /// stored record on follow-ups, and DevTypeInd is left out only for code 16.
        /// </summary>
        protected internal void AddMasterCardGroup(TextBuffer request)
        {
            TextBuffer group = new TextBuffer();
            if (2 == GetCardTypeCode())
            {
                group.g("<MCGrp>");
                if (TransactionCode == 2 || TransactionCode == 7)
                {
                    FieldWriter.p(group, "BanknetData", transactionData.TransactionId());
                }

                if (billPaymentType != 0)
                {
                    if (TransactionCode == 2 || TransactionCode == 7 || TransactionCode == 1 || TransactionCode == 3)
                    {
                        FieldWriter.p(group, "MCMSDI", "BillPayment");
                    }
                }

                if (TransactionCode == 2 || TransactionCode == 7)
                {
                    FieldWriter.p(group, "CCVErrorCode", transactionData.CcvErrorCode());
                    FieldWriter.p(group, "POSEntryModeChg", transactionData.PosEntryModeChange());
                }

                if (TransactionCode != 16)
                {
                    FieldWriter.p(group, "DevTypeInd", deviceTypeIndicator.S());
                }

                group.f("</MCGrp>");
                AppendGroup(request, group, "<MCGrp>");
            }
        }

        /// <summary>
        /// Card type codes 4, 5, 6 and 9 get this section, and only on Completion or Reversal.
        /// Every value comes from transactionData, so it depends on a loaded or captured original
        /// reply.
        /// </summary>
        protected internal void AddDiscoverGroup(TextBuffer request)
        {
            int cardTypeCode = GetCardTypeCode();
            if ((((4 == cardTypeCode || 9 == cardTypeCode) || 6 == cardTypeCode) || 5 == cardTypeCode) &&
                (TransactionCode == 2 || TransactionCode == 7))
            {
                TextBuffer group = new TextBuffer();
                group.g("<DSGrp>");
                FieldWriter.p(group, "DiscProcCode", transactionData.ValidationCode());
                FieldWriter.p(group, "DiscPOSEntry", transactionData.DiscPosEntry());
                FieldWriter.p(group, "DiscRespCode", transactionData.DiscRespCode());
                FieldWriter.p(group, "DiscPOSData", transactionData.PosData());
                FieldWriter.p(group, "DiscTransQualifier", transactionData.DiscTransQualifier());
                FieldWriter.p(group, "DiscNRID", transactionData.TransactionId());
                group.f("</DSGrp>");
                AppendGroup(request, group, "<DSGrp>");
            }
        }

        /// <summary>
        /// Only card type code 3. When neither branch adds data, the group holds just its wrapper,
        /// and AppendGroup drops it.
        /// </summary>
        protected internal void AddAmexGroup(TextBuffer request)
        {
            if (3 == GetCardTypeCode())
            {
                TextBuffer group = new TextBuffer();
                group.g("<AmexGrp>");
                if (TransactionCode == 2 || (TransactionCode == 7 && reversalReason != 1))
                {
                    FieldWriter.p(group, "AmExPOSData", transactionData.PosData());
                    FieldWriter.p(group, "AmExTranID", transactionData.TransactionId());
                }

                group.f("</AmexGrp>");
                AppendGroup(request, group, "<AmexGrp>");
            }
        }

        /// <summary>
        /// Only Completion or Sale with card type codes 1, 2 or 3, and a tax indicator of 0 skips
        /// the section entirely. Which elements follow depends on the code: 3 adds destination
        /// postal code and product description, 2 adds the merchant tax id.
        /// </summary>
        protected internal void AddPurchaseCardGroup(TextBuffer request)
        {
            int cardTypeCode = GetCardTypeCode();
            if ((TransactionCode == 2 || TransactionCode == 3) &&
                (1 == cardTypeCode || 2 == cardTypeCode || 3 == cardTypeCode))
            {
                if (purchaseCard.GetTaxIndicator() == 0)
                {
                    return;
                }

                TextBuffer group = new TextBuffer();
                group.f("<PurchCardlvl2Grp>");
                if (2 == purchaseCard.GetTaxIndicator() || 3 == cardTypeCode)
                {
                    FieldWriter.p(group, "TaxAmt", purchaseCard.GetTaxAmount());
                }

                FieldWriter.h(group, "TaxInd", purchaseCard.GetTaxIndicatorCode());
                FieldWriter.p(group, "PurchIdfr", purchaseCard.GetPurchaseIdentifier());
                if (((1 == cardTypeCode || 2 == cardTypeCode) && 2 == purchaseCard.GetTaxIndicator()) || 3 == cardTypeCode)
                {
                    FieldWriter.p(group, "PCOrderNum", purchaseCard.GetCustomerReferenceNumber());
                }

                if (3 == cardTypeCode)
                {
                    FieldWriter.p(group, "DestPostalCode", purchaseCard.GetDestinationPostalCode());
                }
                else if (2 == cardTypeCode)
                {
                    FieldWriter.p(group, "MerchTaxID", purchaseCard.GetMerchantTaxId());
                }

                if (3 == cardTypeCode)
                {
                    FieldWriter.p(group, "ProdDesc", purchaseCard.GetProductDescription());
                }

                group.f("</PurchCardlvl2Grp>");
                AppendGroup(request, group, "<PurchCardlvl2Grp>");
            }
        }

        /// <summary>
        /// Sent for codes 1 to 4 when at least one of billing address and billing postal code has
        /// positive D, written directly into request.
        /// </summary>
        protected internal void AddCustomerInfoGroup(TextBuffer request)
        {
            if (((TransactionCode == 1 || TransactionCode == 2) || TransactionCode == 3) || TransactionCode == 4)
            {
                if (!(((IEngineAccess) this).D(GetBillingAddress()) <= 0 &&
                      ((IEngineAccess) this).D(GetBillingPostalCode()) <= 0))
                {
                    request.f("<CustInfoGrp>");
                    FieldWriter.p(request, "AVSBillingAddr", GetBillingAddress());
                    FieldWriter.p(request, "AVSBillingPostalCode", GetBillingPostalCode());
                    request.f("</CustInfoGrp>");
                }
            }
        }

        /// <summary>
        /// OrigAuthID is left out for timeout reversals (reason 1). OrigRespCode is left out only
        /// for a Debit reversal where this class's GetIndustryType(), which returns reversalReason,
        /// is 1.
        /// </summary>
        protected internal void AddOriginalAuthGroup(TextBuffer request)
        {
            if (TransactionCode == 2 || TransactionCode == 7)
            {
                TextBuffer group = new TextBuffer();
                group.f("<OrigAuthGrp>");
                if (reversalReason != 1)
                {
                    FieldWriter.p(group, "OrigAuthID", transactionData.AuthId());
                }

                FieldWriter.p(group, "OrigLocalDateTime", transactionData.LocalDateTime());
                FieldWriter.p(group, "OrigTranDateTime", transactionData.TranDateTime());
                FieldWriter.p(group, "OrigSTAN", transactionData.Stan());
                if (!paymentType.l("Debit") || !(TransactionCode == 7 && GetIndustryType() == 1))
                {
                    FieldWriter.p(group, "OrigRespCode", transactionData.RespCode());
                }

                group.f("</OrigAuthGrp>");
                AppendGroup(request, group, "<OrigAuthGrp>");
            }
        }

        /// <summary>
        /// Sent for codes 1, 2 and 3, and for reversals other than reason 3, whenever
        /// billPaymentType is non-zero.
        /// </summary>
        protected internal void AddBillPayGroup(TextBuffer request)
        {
            if ((((TransactionCode == 1 || TransactionCode == 2) || TransactionCode == 3) ||
                 (TransactionCode == 7 && reversalReason != 3)) && billPaymentType != 0)
            {
                request.f("<BillPayGrp>");
                FieldWriter.p(request, "BillPymtTxnInd", GetBillPaymentTypeName());
                request.f("</BillPayGrp>");
            }
        }

        /// <summary>
        /// The request element name depends first on the code (7, 8, 17) and then on paymentType.
        /// An unknown payment type throws 593 after the XML declaration and root opening have
        /// already gone to writer. The body is placed between the request element's opening and
        /// closing strings, followed by the root's closing.
        /// </summary>
        protected internal int WriteGmfEnvelope(TextBuffer body, RecordWriter2 writer)
        {
            writer.r("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            writer.r("<GMF xmlns=\"com/firstdata/Merchant/gmfV3.10\">");
            TextBuffer requestName = new TextBuffer();
            if (TransactionCode == 7)
            {
                requestName.g("ReversalRequest");
            }
            else if (TransactionCode == 8)
            {
                requestName.g("TransArmorRequest");
            }
            else if (TransactionCode == 17)
            {
                requestName.g("AdminRequest");
            }
            else if (paymentType.l("Credit"))
            {
                requestName.g("CreditRequest");
            }
            else if (paymentType.l("EBT"))
            {
                requestName.g("EBTRequest");
            }
            else if (paymentType.l("Prepaid"))
            {
                requestName.g("PrepaidRequest");
            }
            else
            {
                if (!paymentType.l("Debit"))
                {
                    throw new EngineException(593, "Invalid payment type.");
                }

                requestName.g("DebitRequest");
            }

            writer.r("<");
            writer.r(requestName.S());
            writer.r(">\n");
            writer.p(body.B(), body.v());
            writer.r("</");
            writer.r(requestName.S());
            writer.r("></GMF>");
            return 0;
        }

        /// <summary>
        /// Builds a reduced common section for key or token requests; PymtType is sent only for
        /// token requests. A token request with an account number adds a card section, with AcctNum
        /// only when transArmor.W() is 2. A key request gets a fixed security section with RSA
        /// instead of AddSecurityGroup.
        /// </summary>
        private int WriteTransArmorRequest(RecordWriter2 writer, bool tokenRequest)
        {
            TextBuffer body = new TextBuffer();
            body.f("<CommonGrp>");
            if (tokenRequest)
            {
                FieldWriter.p(body, "PymtType", GetPaymentType());
            }

            FieldWriter.p(body, "TxnType", (tokenRequest ? "TATokenRequest" : "TAKeyRequest"));
            FieldWriter.p(body, "LocalDateTime", GetLocalTransactionDate());
            FieldWriter.p(body, "TrnmsnDateTime", GetUtcTransactionDate());
            FieldWriter.p(body, "STAN", GetStan());
            FieldWriter.p(body, "RefNum", GetReferenceNumber());
            FieldWriter.p(body, "TPPID", GetTppId());
            FieldWriter.p(body, "TermID", base.GetTerminalId());
            FieldWriter.p(body, "MerchID", GetMerchantNumber());
            FieldWriter.p(body, "GroupID", base.GetGroupId());
            body.f("</CommonGrp>");
            if (tokenRequest && ((IEngineAccess) this).D(CardData.AccountNumber()) > 0)
            {
                body.f("<CardGrp>");
                if (transArmor.W() == 2)
                {
                    FieldWriter.p(body, "AcctNum", CardData.AccountNumber());
                }

                FieldWriter.p(body, "CardType", GetCardTypeName());
                body.f("</CardGrp>");
            }

            if (tokenRequest)
            {
                AddSecurityGroup(body);
            }
            else
            {
                body.f("<TAGrp>");
                FieldWriter.p(body, "SctyLvl", GetSecurityLevel());
                FieldWriter.p(body, "EncrptType", "RSA");
                body.f("</TAGrp>");
            }

            WriteGmfEnvelope(body, writer);
            return 0;
        }

        /// <summary>
        /// Setting code 8 makes WriteGmfEnvelope choose the TransArmorRequest element, and the code
        /// stays 8 after this returns.
        /// </summary>
        protected internal override int WriteKeyUpdateRequest(RecordWriter2 writer)
        {
            TransactionCode = 8;
            WriteTransArmorRequest(writer, false);
            return 0;
        }

        /// <summary>
        /// Also sets code 8 and builds the token request from CardData and this object's settings
        /// through WriteTransArmorRequest.
        /// </summary>
        protected internal override int WriteTokenRequest(RecordWriter2 writer, int cardType, string cardNumber,
            int expirationMonth, int expirationYear, bool encrypted)
        {
            TransactionCode = 8;
            WriteTransArmorRequest(writer, true);
            return 0;
        }

        /// <summary>
        /// Only Credit and Debit get this section, for codes 1 to 6 and for reversals where
        /// GetIndustryType(), which returns reversalReason, is not 3. The same reversal rule adds
        /// XCodeResp.
        /// </summary>
        protected internal virtual void AddEmvGroup(TextBuffer request)
        {
            TextBuffer group = new TextBuffer();
            if ((CompareText(GetPaymentType(), "Credit") == 0 || CompareText(GetPaymentType(), "Debit") == 0) &&
                (TransactionCode == 1 || TransactionCode == 2 || TransactionCode == 3 || TransactionCode == 4 ||
                 TransactionCode == 5 || TransactionCode == 6 || (TransactionCode == 7 && GetIndustryType() != 3)))
            {
                group.f("<EMVGrp>");
                FieldWriter.p(group, "EMVData", emvData.S());
                FieldWriter.p(group, "CardSeqNum", cardSequenceNumber.S());
                if (TransactionCode == 2 || (TransactionCode == 7 && GetIndustryType() != 3))
                {
                    FieldWriter.p(group, "XCodeResp", xCodeResponse.S());
                }

                group.f("</EMVGrp>");
                AppendGroup(request, group, "<EMVGrp>");
            }
        }

        protected internal virtual void AddReservedGroup(TextBuffer request)
        {
        }

        /// <summary>
        /// Works only on non-empty emvData with an EMV-capable entry mode. The values of tags 5A
        /// and 57 move into emvAccountNumber and emvTrack2 and are listed for removal. Tag 5F34 is
        /// padded to width 3, or cleared when absent. When anything was listed, emvData is replaced
        /// by parser.O(removedTags).
        /// </summary>
        private void ExtractEmvCardData()
        {
            emvAccountNumber.q();
            emvTrack2.q();
            if (emvData.v() > 0 && IsEmvCapableEntry())
            {
                FieldList removedTags = new FieldList();
                EmvParser parser = new EmvParser();
                parser.a(emvData.S());
                string accountNumber = parser.u("5A");
                string track2 = parser.u("57");
                if (accountNumber != null && ((IEngineAccess) this).D(accountNumber) > 0)
                {
                    emvAccountNumber.g(accountNumber);
                    removedTags.l("5A");
                }

                if (track2 != null && ((IEngineAccess) this).D(track2) > 0)
                {
                    emvTrack2.g(track2);
                    removedTags.l("57");
                }

                string sequenceNumber = parser.u("5F34");
                if (sequenceNumber == null || ((IEngineAccess) this).D(sequenceNumber) <= 0)
                {
                    cardSequenceNumber.q();
                }
                else
                {
                    PadLeftTo(sequenceNumber, 3, cardSequenceNumber);
                }

                if (removedTags.r() > 0)
                {
                    emvData.g(parser.O(removedTags));
                }
            }
        }

        /// <summary>
        /// Tests the text built by GetPosEntryMode with e() against "05", "07", "91" and "95".
        /// GetPosEntryMode chooses "05" when emvData is set and no CardInputMode is given.
        /// </summary>
        protected internal bool IsEmvCapableEntry()
        {
            TextBuffer entryMode = new TextBuffer();
            entryMode.g(GetPosEntryMode());
            return ((entryMode.e("05") || entryMode.e("07")) || entryMode.e("91")) || entryMode.e("95");
        }

        /// <summary>
        /// Reads the section named after paymentType when it exists. Otherwise it falls back to the
        /// reversal, TransArmor or reject reply. Every value is stored before a non-empty ErrorData
        /// is thrown as 519, so a failed reply still leaves its codes in responseData.
        /// </summary>
        public override int OnTransactionResult(string response)
        {
            XmlDocumentReader document = new XmlDocumentReader(null, new object());
            document.p(true);
            document.g(response);
            TextBuffer errorData = new TextBuffer();
            TextBuffer path = new TextBuffer();
            path.g("/GMF/");
            if (paymentType.l("Credit"))
            {
                path.f("CreditResponse");
            }
            else if (paymentType.l("Prepaid"))
            {
                path.f("PrepaidResponse");
            }
            else if (paymentType.l("EBT"))
            {
                path.f("EBTResponse");
            }
            else if (paymentType.l("Debit"))
            {
                path.f("DebitResponse");
            }

            if (document.bI(path.S()))
            {
                // The date stamps and STAN from the reply overwrite the local ones and are copied
                // into transactionData below, so a later follow-up refers to the values from the
                // reply.
                utcTransactionDate.g(ResponseXmlReader.i(document, path.S(), "/CommonGrp/TrnmsnDateTime"));
                localTransactionDate.g(ResponseXmlReader.i(document, path.S(), "/CommonGrp/LocalDateTime"));
                stan.g(ResponseXmlReader.i(document, path.S(), "/CommonGrp/STAN"));
                responseData.SetAuthorizedAmount(ResponseXmlReader.i(document, path.S(), "/CommonGrp/TxnAmt"));
                transactionData.SetRefNum(ResponseXmlReader.i(document, path.S(), "/CommonGrp/RefNum"));
                transactionData.SetOrderNum(ResponseXmlReader.i(document, path.S(), "/CommonGrp/OrderNum"));
                transactionData.SetTxnAmt(ResponseXmlReader.i(document, path.S(), "/CommonGrp/TxnAmt"));
                transactionData.SetTxnCurrency(ResponseXmlReader.i(document, path.S(), "/CommonGrp/TxnCrncy"));
                responseData.MeasureReader(ResponseXmlReader.i(document, path.S(), "/RespGrp/RespCode"));
                responseData.SetApprovalCode(ResponseXmlReader.i(document, path.S(), "/RespGrp/AuthID"));
                responseData.MeasureAid(ResponseXmlReader.i(document, path.S(), "/RespGrp/AddtlRespData"));
                responseData.MeasureResponse(ResponseXmlReader.i(document, path.S(), "/RespGrp/SttlmDate"));
                responseData.MeasureError(ResponseXmlReader.i(document, path.S(), "/RespGrp/AthNtwkID"));
                responseData.MeasurePin(ResponseXmlReader.i(document, path.S(), "/RespGrp/AthNtwkNm"));
                responseData.MeasureKey(ResponseXmlReader.i(document, path.S(), "/RespGrp/RtInd"));
                responseData.SetBalance(ResponseXmlReader.i(document, path.S(), "/AddtlAmtGrp/AddAmt"));
                responseData.SetBalanceCurrency(ResponseXmlReader.i(document, path.S(), "/AddtlAmtGrp/AddAmtCrncy"));
                errorData.g(ResponseXmlReader.i(document, path.S(), "/RespGrp/ErrorData"));
                responseData.SetAvsResult(ResponseXmlReader.i(document, path.S(), "/CardGrp/AVSResultCode"));
                responseData.SetCvvResult(ResponseXmlReader.i(document, path.S(), "/CardGrp/CCVResultCode"));
                // EMV data is read first, then only one card-brand group, tried in the order Visa,
                // MC, Amex, DS.
                if (document.bI(JoinPath(path.S(), "/EMVGrp")))
                {
                    responseData.MeasureCard(ResponseXmlReader.B(document, JoinPath(path.S(), "/EMVGrp/EMVData")));
                    xCodeResponse.g(ResponseXmlReader.B(document, JoinPath(path.S(), "/EMVGrp/XCodeResp")));
                    serviceCode.g(ResponseXmlReader.B(document, JoinPath(path.S(), "/EMVGrp/ServCode")));
                    appExpirationDate.g(ResponseXmlReader.B(document, JoinPath(path.S(), "/EMVGrp/AppExpDate")));
                    carc.g(ResponseXmlReader.B(document, JoinPath(path.S(), "/EMVGrp/CARC")));
                    processingIndicator.g(ResponseXmlReader.B(document, JoinPath(path.S(), "/EMVGrp/ProcInd")));
                    processingInfo.g(ResponseXmlReader.B(document, JoinPath(path.S(), "/EMVGrp/ProcInfo")));
                }

                if (document.bI(JoinPath(path.S(), "/VisaGrp")))
                {
                    responseData.SetReturnedAci(ResponseXmlReader.i(document, path.S(), "/VisaGrp/ACI"));
                    responseData.SetCardLevelResult(ResponseXmlReader.i(document, path.S(), "/VisaGrp/CardLevelResult"));
                    authSource.g(ResponseXmlReader.i(document, path.S(), "/VisaGrp/SourceReasonCode"));
                    responseData.SetTransactionId(ResponseXmlReader.i(document, path.S(), "/VisaGrp/TransID"));
                }
                else if (document.bI(JoinPath(path.S(), "/MCGrp")))
                {
                    responseData.SetTransactionId(ResponseXmlReader.i(document, path.S(), "/MCGrp/BanknetData"));
                    responseData.MeasureLookup(ResponseXmlReader.i(document, path.S(), "/MCGrp/TranEditErrCode"));
                    responseData.MeasureProcessing(ResponseXmlReader.i(document, path.S(), "/MCGrp/MCPOSData"));
                    responseData.MeasureConfig(ResponseXmlReader.i(document, path.S(), "/MCGrp/CCVErrorCode"));
                    responseData.MeasureService(ResponseXmlReader.i(document, path.S(), "/MCGrp/POSEntryModeChg"));
                }
                else if (document.bI(JoinPath(path.S(), "/AmexGrp")))
                {
                    responseData.MeasureProcessing(ResponseXmlReader.i(document, path.S(), "/AmexGrp/AmExPOSData"));
                    responseData.SetTransactionId(ResponseXmlReader.i(document, path.S(), "/AmexGrp/AmExTranID"));
                }
                else if (document.bI(JoinPath(path.S(), "/DSGrp")))
                {
                    responseData.SetValidationCode(ResponseXmlReader.i(document, path.S(), "/DSGrp/DiscProcCode"));
                    transactionData.SetDiscPosEntry(ResponseXmlReader.i(document, path.S(), "/DSGrp/DiscPOSEntry"));
                    responseData.MeasureIssuer(ResponseXmlReader.i(document, path.S(), "/DSGrp/DiscRespCode"));
                    responseData.MeasureProcessing(ResponseXmlReader.i(document, path.S(), "/DSGrp/DiscPOSData"));
                    responseData.MeasureTerminal(ResponseXmlReader.i(document, path.S(), "/DSGrp/DiscTransQualifier"));
                    responseData.SetTransactionId(ResponseXmlReader.i(document, path.S(), "/DSGrp/DiscNRID"));
                }

                // Token values are read from every matched reply and stored in transArmor. The
                // key-update flag is true only when SctyKeyUpdInd equals "U".
                transArmorToken.g(ResponseXmlReader.i(document, path.S(), "/TAGrp/Tkn"));
                transArmor.r(transArmorToken.S());
                transArmor.E(ResponseXmlReader.i(document, path.S(), "/TAGrp/TASctyKey"));
                transArmor.B(ResponseXmlReader.i(document, path.S(), "/TAGrp/KeyID"));
                transArmor.k(ResponseXmlReader.i(document, path.S(), "/TAGrp/SctyKeyUpdInd") == "U");
                transactionData.SetCavvResultCode(ResponseXmlReader.i(document, path.S(), "/SecrTxnGrp/CAVVResultCode"));
                transactionData.SetSafeKey(ResponseXmlReader.i(document, path.S(), "/SecrTxnGrp/Safekey"));
                // Maps the VisaGrp TaxAmtCapablt text to a commercial-card number: VB 3, VC 2, VP
                // 1, TX 4, NA 0. Any other non-empty text is reported as 519 through ReportError
                // without stopping the parse, and it and empty text both give 4.
                TextBuffer commercialCard = new TextBuffer();
                commercialCard.g(ResponseXmlReader.i(document, path.S(), "/VisaGrp/TaxAmtCapablt"));
                if (commercialCard.l("VB"))
                {
                    responseData.SetCommercialCard(3);
                }
                else if (commercialCard.l("VC"))
                {
                    responseData.SetCommercialCard(2);
                }
                else if (commercialCard.l("VP"))
                {
                    responseData.SetCommercialCard(1);
                }
                else if (commercialCard.l("TX"))
                {
                    responseData.SetCommercialCard(4);
                }
                else if (commercialCard.l("NA"))
                {
                    responseData.SetCommercialCard(0);
                }
                else
                {
                    if (commercialCard.v() > 0)
                    {
                        ReportError(new EngineException(519, "Invalid Commercial Card Indicator returned in response."));
                    }

                    responseData.SetCommercialCard(4);
                }

                // Captures this transaction into transactionData: TransactionCode as text, payment
                // type, card, network and response values, alternate merchant, token and cashback.
                // A later ParseResponse or follow-up can rebuild the original-transaction sections
                // from it.
                TextBuffer transactionCodeText = new TextBuffer();
                transactionCodeText.q();
                transactionCodeText.y(TransactionCode);
                transactionData.SetTxnType(transactionCodeText.S());
                transactionData.SetPayment(paymentType.S());
                transactionData.LoadFromRecord(CardData);
                transactionData.SetCardType(GetCardTypeName());
                transactionData.SetAthNetworkId(responseData.ReadError());
                transactionData.SetLocalDateTime(localTransactionDate.S());
                transactionData.D(stan.S());
                transactionData.W(responseData.ReadReader());
                transactionData.SetAuthId(responseData.GetApprovalCode());
                transactionData.SetAvsResultCode(responseData.GetAvsResult());
                transactionData.SetCvvResultCode(responseData.GetCvvResult());
                transactionData.SetXCodeResponse(xCodeResponse.S());
                transactionData.SetAci(responseData.GetReturnedAci());
                transactionData.SetCardLevelResult(responseData.GetCardLevelResult());
                transactionData.SetTransactionId(responseData.GetTransactionId());
                transactionData.SetCcvErrorCode(responseData.ReadConfig());
                transactionData.SetPosEntryModeChange(responseData.ReadService());
                transactionData.SetValidationCode(responseData.GetValidationCode());
                transactionData.SetDiscRespCode(responseData.ReadIssuer());
                transactionData.SetPosData(responseData.ReadProcessing());
                transactionData.SetDiscTransQualifier(responseData.ReadTerminal());
                transactionData.SetMerchantName(altMerchant.MerchantName());
                transactionData.SetMerchantAddress(altMerchant.MerchantAddress());
                transactionData.SetMerchantCity(altMerchant.MerchantCity());
                transactionData.SetMerchantState(altMerchant.MerchantState());
                transactionData.SetMerchantCounty(altMerchant.MerchantCounty());
                transactionData.SetMerchantPostalCode(altMerchant.MerchantPostalCode());
                transactionData.SetMerchantCountry(altMerchant.MerchantCountry());
                transactionData.SetBillPaymentTxnInd(billPaymentType);
                transactionData.SetSecurityLevel(GetSecurityLevel());
                transactionData.SetTokenType(transArmorTokenType.S());
                transactionData.SetToken(transArmorToken.S());
                transactionData.SetAddAmtCashback(cashBack.S());
                transactionData.SetAddAmtCashbackCurrency(GetCurrencyCode());
            }
            else
            {
                // Fallback replies use ResponseXmlReader.B with absolute paths for the TransArmor
                // token values, and ResponseXmlReader.i with the chosen path prefix for the common
                // RespGrp values below.
                if (document.bI("/GMF/ReversalResponse"))
                {
                    path.g("/GMF/ReversalResponse");
                }
                else if (document.bI("/GMF/TransArmorResponse"))
                {
                    path.g("/GMF/TransArmorResponse");
                    transArmor.r(ResponseXmlReader.B(document, "/GMF/TransArmorResponse/TAGrp/Tkn"));
                    transArmor.E(ResponseXmlReader.B(document, "/GMF/TransArmorResponse/TAGrp/TASctyKey"));
                    transArmor.B(ResponseXmlReader.B(document, "/GMF/TransArmorResponse/TAGrp/KeyID"));
                    transArmor.k(ResponseXmlReader.B(document, "/GMF/TransArmorResponse/TAGrp/SctyKeyUpdInd") == "U");
                }
                else if (document.bI("/GMF/RejectResponse"))
                {
                    path.g("/GMF/RejectResponse");
                }

                responseData.MeasureReader(ResponseXmlReader.i(document, path.S(), "/RespGrp/RespCode"));
                responseData.SetApprovalCode(ResponseXmlReader.i(document, path.S(), "/RespGrp/AuthID"));
                responseData.MeasureAid(ResponseXmlReader.i(document, path.S(), "/RespGrp/AddtlRespData"));
                responseData.MeasureResponse(ResponseXmlReader.i(document, path.S(), "/RespGrp/SttlmDate"));
                responseData.MeasureError(ResponseXmlReader.i(document, path.S(), "/RespGrp/AthNtwkID"));
                responseData.MeasurePin(ResponseXmlReader.i(document, path.S(), "/RespGrp/AthNtwkNm"));
                responseData.MeasureKey(ResponseXmlReader.i(document, path.S(), "/RespGrp/RtInd"));
                errorData.g(ResponseXmlReader.i(document, path.S(), "/RespGrp/ErrorData"));
            }

            if (errorData.v() > 0)
            {
                throw new EngineException(519, errorData.S());
            }

            return 0;
        }

        /// <summary>
        /// Undoes the five replacements made by EscapeXml on the writer's content and writes the
        /// result back with E.
        /// </summary>
        protected internal override int ParseResponse(RecordWriter2 writer)
        {
            TextBuffer text = new TextBuffer();
            text.v(writer.c(), writer.J());
            text.k("&amp;", "&");
            text.k("&lt;", "<");
            text.k("&gt;", ">");
            text.k("&quot;", "\"");
            text.k("&apos;", "'");
            return writer.E(text.S(), text.v());
        }

        /// <summary>
        /// Unless UseBase64 is set, the whole writer content is replaced by its escaped form;
        /// otherwise base.PrepareRequest handles it.
        /// </summary>
        protected internal override int PrepareRequest(RecordWriter2 writer)
        {
            if (!UseBase64)
            {
                TextBuffer text = new TextBuffer();
                EscapeXml(writer.c(), text);
                writer.E(text.S(), text.v());
            }
            else
            {
                base.PrepareRequest(writer);
            }

            return 0;
        }

        /// <summary>
        /// "&amp;" is replaced first so the ampersands added by the later replacements are not
        /// escaped again; for example "a&lt;b" becomes "a&amp;lt;b".
        /// </summary>
        private void EscapeXml(string value, TextBuffer output)
        {
            output.g(value);
            output.k("&", "&amp;");
            output.k("<", "&lt;");
            output.k(">", "&gt;");
            output.k("\"", "&quot;");
            output.k("'", "&apos;");
        }

        /// <summary>
        /// Writes the XML declaration and the opening of the Request element with a ClientTimeout
        /// attribute, then a ReqClientID block with DID, App, Auth and ClientRef. The Request
        /// element is left open here. Auth puts the group id and merchant number together directly,
        /// then calls auth.D('|') before the terminal id.
        /// </summary>
        public override int BuildXmlHeader(TextBuffer request, string action)
        {
            rv("");
            rN("text/xml");
            request.g("<?xml version='1.0' encoding='UTF-8'?>\n");
            request.f(
                "<Request xmlns=\"http://securetransport.dw/rcservice/xml\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" Version='3' ClientTimeout='");
            request.y(((IMerchantSettings) this).GetClientTimeout());
            request.f("'>\n");
            request.f("<ReqClientID>\n");
            TextBuffer auth = new TextBuffer();
            auth.g(base.GetGroupId());
            auth.f(GetMerchantNumber());
            auth.D('|');
            auth.f(base.GetTerminalId());
            FieldWriter.p(request, "DID", GetDeviceId());
            FieldWriter.p(request, "App", GetAppId());
            FieldWriter.X(request, "Auth", auth);
            FieldWriter.p(request, "ClientRef", GetClientRef());
            request.f("</ReqClientID>\n");
            return 0;
        }

        /// <summary>
        /// An explicit cardType from 1 to 6 passes through unchanged, and any other non-zero value
        /// gives 0. Only when cardType is 0 does FieldWriter.c(CardData) decide, so codes 7 and 9
        /// can come only from that call.
        /// </summary>
        public virtual int GetCardTypeCode()
        {
            if (cardType != 0)
            {
                switch (cardType)
                {
                    case 1:
                        return 1;
                    case 2:
                        return 2;
                    case 3:
                        return 3;
                    case 4:
                        return 4;
                    case 5:
                        return 5;
                    case 6:
                        return 6;
                    default:
                        return 0;
                }
            }

            return FieldWriter.c(CardData);
        }

        /// <summary>
        /// Writes a freshly generated value into target: generator.h("") when utc is true,
        /// generator.a("") otherwise.
        /// </summary>
        protected internal void AppendGeneratedValue(bool utc, TextBuffer target)
        {
            ValueGenerator generator = new ValueGenerator();
            string value = "";
            if (utc)
            {
                value = generator.h("");
            }
            else
            {
                value = generator.a("");
            }

            target.g(value);
        }

        /// <summary>
        /// Order matters. The record is filled first so follow-up data, dates and STAN exist. The
        /// previous result is cleared before sending. Voice approval and cardType are cleared
        /// afterwards so they apply to one transaction. If SendRequest throws, ResetVoiceApproval
        /// is skipped and both values stay set.
        /// </summary>
        protected internal int ExecuteTransaction()
        {
            PopulateTransactionRecord();
            ResetTransactionFields();
            SendRequest();
            ResetVoiceApproval();
            return 0;
        }

        /// <summary>
        /// Fills only the transactionData fields whose D is zero or less, so values loaded by
        /// ParseResponse or captured from a reply are kept. Follow-up codes then get the
        /// voice-approval or stored-reference handling, the alternate merchant staging values are
        /// copied in, and the EMV card data is extracted.
        /// </summary>
        protected internal virtual void PopulateTransactionRecord()
        {
            if (((IEngineAccess) this).D(transactionData.TranDateTime()) <= 0)
            {
                transactionData.SetTranDateTime(GetUtcTransactionDate());
            }

            if (((IEngineAccess) this).D(transactionData.LocalDateTime()) <= 0)
            {
                transactionData.SetLocalDateTime(GetLocalTransactionDate());
            }

            if (((IEngineAccess) this).D(transactionData.Stan()) <= 0)
            {
                transactionData.D(GetStan());
            }

            if (((IEngineAccess) this).D(transactionData.AcctNum()) <= 0)
            {
                transactionData.LoadFromRecord(CardData);
            }

            if (((IEngineAccess) this).D(transactionData.TxnAmt()) <= 0)
            {
                transactionData.SetTxnAmt(GetTransactionAmount());
            }

            if (((IEngineAccess) this).D(transactionData.OrderNum()) <= 0)
            {
                transactionData.SetOrderNum(GetOrderNumber());
            }

            if (((IEngineAccess) this).D(transactionData.RefNum()) <= 0)
            {
                transactionData.SetRefNum(GetReferenceNumber());
            }

            if (TransactionCode == 2 || TransactionCode == 16 || TransactionCode == 7)
            {
                if (voiceApprovalCode.v() > 0)
                {
                    // A voice approval throws away the record built above and starts a complete
                    // one. It holds the approval code, current dates and STAN, and "000" as
                    // response code and amount, so validation for codes 2 and 7 passes without a
                    // prior reply.
                    transactionData = new TransactionData();
                    transactionData.SetAuthId(voiceApprovalCode.S());
                    transactionData.SetIsComplete(true);
                    transactionData.SetLocalDateTime(GetLocalTransactionDate());
                    transactionData.SetTranDateTime(GetUtcTransactionDate());
                    transactionData.D(GetStan());
                    transactionData.W("000");
                    transactionData.SetTxnAmt("000");
                }
                else if (rawResponse.v() > 0)
                {
                    // After a loaded record, its reference and order numbers replace the live
                    // ones, so the follow-up carries the original values.
                    if (TransactionCode == 7 || TransactionCode == 2 || TransactionCode == 14)
                    {
                        if (((IEngineAccess) this).D(transactionData.RefNum()) > 0)
                        {
                            referenceNumber.g(transactionData.RefNum());
                        }

                        if (((IEngineAccess) this).D(transactionData.OrderNum()) > 0)
                        {
                            orderNumber.g(transactionData.OrderNum());
                        }
                    }
                }
            }

            if (altMerchantAddress.v() > 0)
            {
                altMerchant.SetMerchantAddress(altMerchantAddress.S());
            }

            if (altMerchantCity.v() > 0)
            {
                altMerchant.SetMerchantCity(altMerchantCity.S());
            }

            if (altMerchantCountryCode.v() > 0)
            {
                altMerchant.SetMerchantCountry(altMerchantCountryCode.S());
            }

            if (altMerchantCounty.v() > 0)
            {
                altMerchant.SetMerchantCounty(altMerchantCounty.S());
            }

            if (altMerchantName.v() > 0)
            {
                altMerchant.SetMerchantName(altMerchantName.S());
            }

            if (altMerchantState.v() > 0)
            {
                altMerchant.SetMerchantState(altMerchantState.S());
            }

            if (altMerchantZip.v() > 0)
            {
                altMerchant.SetMerchantPostalCode(altMerchantZip.S());
            }

            if (emvData.v() > 0 && IsEmvCapableEntry())
            {
                ExtractEmvCardData();
            }
        }

        /// <summary>
        /// Clears the voice approval code and the explicit cardType so neither carries into the
        /// next transaction.
        /// </summary>
        protected internal void ResetVoiceApproval()
        {
            voiceApprovalCode.q();
            cardType = 0;
        }

        /// <summary>
        /// The choice goes in priority order: recurring bill payment (type 2) gives "04", base
        /// industry type 4 gives "59", type 6 gives "08". Otherwise the configured code is used, or
        /// "00" when its v() is not positive.
        /// </summary>
        private string GetPosConditionCode()
        {
            if (billPaymentType == 2)
            {
                return "04";
            }

            switch (base.GetIndustryType())
            {
                case 4:
                    return "59";
                case 6:
                    return "08";
            }

            return posConditionCode.v() > 0 ? posConditionCode.S() : "00";
        }

        /// <summary>
        /// Base industry types 1 and 2 give "01"; every other type gives "00".
        /// </summary>
        private string GetTerminalCategoryCode()
        {
            switch (base.GetIndustryType())
            {
                case 1:
                case 2:
                    return "01";
                case 4:
                case 6:
                    return "00";
                default:
                    return "00";
            }
        }

        /// <summary>
        /// The prefix comes from cardInputMode when set, else "05" when emvData is set, else
        /// FieldWriter.nY of the card's entry source. terminalPinCapability is then added with f;
        /// for example, with emvData set and the default "1", the buffer receives "05" then "1".
        /// </summary>
        protected internal virtual string GetPosEntryMode()
        {
            if (cardInputMode.v() > 0)
            {
                posEntryMode.g(cardInputMode.S());
            }
            else if (emvData.v() > 0)
            {
                posEntryMode.g("05");
            }
            else
            {
                posEntryMode.g(FieldWriter.nY(CardData.EntryDataSource()));
            }

            posEntryMode.f(terminalPinCapability.S());
            return posEntryMode.S();
        }

        /// <summary>
        /// Outside reversals the name follows TransactionCode, and unknown codes give an empty
        /// string. A reversal is named after the original kind in reversalKind instead of as a
        /// reversal.
        /// </summary>
        protected internal virtual string GetTransactionTypeName()
        {
            if (TransactionCode != 7)
            {
                switch (TransactionCode)
                {
                    case 1:
                        return "Authorization";
                    case 3:
                        return "Sale";
                    case 6:
                        return "BalanceInquiry";
                    case 5:
                        return "Refund";
                    case 2:
                        return "Completion";
                    case 4:
                        return "Verification";
                    case 17:
                        return "FileDownload";
                    default:
                        return "";
                }
            }

            switch (reversalKind)
            {
                case 0:
                    return "Authorization";
                case 3:
                    return "Sale";
                case 2:
                    return "Refund";
                case 1:
                    return "Completion";
            }

            return "";
        }

        private string GetReversalIndicator()
        {
            switch (reversalReason)
            {
                case 1:
                    return "Timeout";
                case 0:
                    return "Void";
                case 2:
                    return "VoidFr";
                case 3:
                    return "Partial";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Stores the track text and then calls tJ once for each of ';', '%', '*' and '?'.
        /// </summary>
        protected internal void AppendTrackData(string track, TextBuffer output)
        {
            output.g(track);
            output.tJ(';');
            output.tJ('%');
            output.tJ('*');
            output.tJ('?');
        }

        /// <summary>
        /// The target name follows the same order as AddCardGroup: present card, then Track1, then
        /// Track2. A card with none of these throws 532. The encrypted block prefers EMV-extracted
        /// data and otherwise comes from transArmor.u with the clear text and the inherited
        /// terminal id.
        /// </summary>
        protected internal void EncryptTarget(RecordWriter2 block, RecordWriter2 target)
        {
            TextBuffer clearText = new TextBuffer();
            if (CardData.IsCardPresent())
            {
                clearText.g(CardData.AccountNumber());
                target.h("PAN");
            }
            else if (CardData.HasTrack1Data())
            {
                clearText.g(CardData.Track1());
                target.h("Track1");
            }
            else if (CardData.HasTrack2Data())
            {
                clearText.g(CardData.Track1());
                target.h("Track2");
            }
            else
            {
                throw new EngineException(532, "Invalid encrypt target.");
            }

            if (emvAccountNumber.v() > 0)
            {
                block.h(emvAccountNumber);
            }
            else if (emvTrack2.v() > 0)
            {
                block.h(emvTrack2);
            }
            else
            {
                transArmor.u(block, clearText.S(), base.GetTerminalId());
            }
        }

        /// <summary>
        /// With an explicit cardType, codes 5 and 6 get names of their own. When the code comes
        /// from CardData, 5 and 6 share the name used for 4 and 9. Codes 1 and 7 share one name,
        /// and unknown codes give an empty string.
        /// </summary>
        private string GetCardTypeName()
        {
            if (cardType != 0)
            {
                switch (GetCardTypeCode())
                {
                    case 3:
                        return "Amex";
                    case 5:
                        return "Diners";
                    case 6:
                        return "JCB";
                    case 4:
                    case 9:
                        return "Discover";
                    case 2:
                        return "MasterCard";
                    case 1:
                    case 7:
                        return "Visa";
                    default:
                        return "";
                }
            }

            switch (GetCardTypeCode())
            {
                case 3:
                    return "Amex";
                case 4:
                case 5:
                case 6:
                case 9:
                    return "Discover";
                case 2:
                    return "MasterCard";
                case 1:
                case 7:
                    return "Visa";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Maps CvvPresence 0 to 3 to the CCVInd texts; other values give an empty string.
        /// </summary>
        private string GetCcvIndicator()
        {
            switch (CardData.CvvPresence())
            {
                case 1:
                    return "Prvded";
                case 3:
                    return "NtOnCrd";
                case 0:
                    return "Ntprvd";
                case 2:
                    return "Illegible";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Clears responseData, the inherited ReturnStatus and three transArmor values before each
        /// send. The transArmorToken buffer is left as is, so AddSecurityGroup can still send it.
        /// </summary>
        public int ResetTransactionFields()
        {
            responseData.ResetAll();
            ((IMerchantSettings) this).ReturnStatus.q();
            transArmor.r("");
            transArmor.t("");
            transArmor.k(false);
            return 0;
        }

        /// <summary>
        /// Plain concatenation with no separator, so every second argument passed here starts with
        /// "/".
        /// </summary>
        private string JoinPath(string first, string second)
        {
            return first + second;
        }

        /// <summary>
        /// transArmor.W() of 0 gives no level and 1 gives EncrptTknizatn; every other value gives
        /// Tknizatn.
        /// </summary>
        private string GetSecurityLevel()
        {
            if (transArmor.W() == 0)
            {
                return "";
            }

            return (transArmor.W() == 1) ? "EncrptTknizatn" : "Tknizatn";
        }

        /// <summary>
        /// The reverse mapping, through transArmor.O(1) or O(2). Unknown text leaves the current
        /// level unchanged.
        /// </summary>
        private void SetSecurityLevel(string value)
        {
            if (CompareText(value, "EncrptTknizatn") == 0)
            {
                transArmor.O(1);
            }
            else if (CompareText(value, "Tknizatn") == 0)
            {
                transArmor.O(2);
            }
        }

        /// <summary>
        /// Appends group only when its v() exceeds twice D(openingTag) plus one. For example, if D
        /// of the opening tag is 9, group.v() must exceed 19, so a group holding only its wrapper
        /// strings is dropped.
        /// </summary>
        protected internal void AppendGroup(TextBuffer request, TextBuffer group, string openingTag)
        {
            if (group.v() > (((IEngineAccess) this).D(openingTag) * 2) + 1)
            {
                request.f(group.S());
            }
        }

        /// <summary>
        /// True only for a complete stored record combined with a non-zero transArmor.W(). It
        /// applies to follow-ups built from a record, and to voice approvals, which set IsComplete.
        /// </summary>
        protected internal bool UsesTokenization()
        {
            return transactionData.IsComplete() && transArmor.W() != 0;
        }

        protected internal bool HasEmvData()
        {
            return emvData.v() > 0;
        }

        /// <summary>
        /// True only for code 7 with reversalReason 1.
        /// </summary>
        protected internal bool IsPartialReversal()
        {
            return TransactionCode == 7 && reversalReason == 1;
        }

        /// <summary>
        /// Calls output.y(0) once for each position D(value) falls short of length, then adds the
        /// value. For example, length 6 with D of 2 gives four y(0) calls. Longer values are kept
        /// whole, with no cutting.
        /// </summary>
        protected internal void PadLeftTo(string value, int length, TextBuffer output)
        {
            int padding = length - ((IEngineAccess) this).D(value);
            output.q();
            if (padding > 0)
            {
                for (int i = 0; i < padding; i++)
                {
                    output.y(0);
                }
            }

            output.f(value);
        }

        /// <summary>
        /// Restores per-transaction defaults: -1 tax capability (element left out), "840" currency,
        /// "00" POS condition, "1" PIN capability and partial approvals allowed. The entry and card
        /// capabilities go through their setters so the same cleaning rules apply.
        /// </summary>
        protected internal virtual void ResetFields()
        {
            billPaymentType = 0;
            terminalTaxCapability = -1;
            cardType = 0;
            supportPinlessDebit = false;
            currencyCode.g("840");
            merchantCategoryCode.q();
            transArmorTokenType.q();
            deviceTypeIndicator.q();
            aci.q();
            altMerchantId.q();
            posConditionCode.g("00");
            terminalPinCapability.g("1");
            altMerchantAddress.q();
            altMerchantCity.q();
            altMerchantCountryCode.q();
            altMerchantCounty.q();
            altMerchantName.q();
            altMerchantState.q();
            altMerchantZip.q();
            SetTerminalEntryCapability("00");
            SetTerminalCardCapability(1);
            SetVoiceApprovalCode("");
            SetAllowPartialAuths(true);
        }
    }
}

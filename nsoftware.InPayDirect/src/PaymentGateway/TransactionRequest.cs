/*
 * Holds the settings for one gateway transaction, writes them out as tagged request fields, and
 * reads reply fields back into the same object. Settings go in through Set methods, mostly into
 * TextBuffer fields. A few numbers have range checks and the surcharge is rewritten into a fixed
 * format. ReadSetting maps setting names onto those same getters and setters. Subclasses assemble
 * a request buffer by calling BuildHeader, WriteAccountBlock and the other writers in the order
 * the fields should appear. PrepareRequest copies reply values fetched with GetResponseValue into
 * ExtendedData, Token and ResponseEmvData, and gets the authorized amount through AddDefaults and
 * WriteRepeatingGroup. Defaults such as RequestedAci "Y" and the developer placeholders are
 * applied only by Reset, not by the field initializers.
 */
using System;
namespace PaymentGateway {
    /// <summary>
    /// Request type that holds the card, point-of-sale, merchant and tax settings for one gateway
    /// call. It also carries values read back from the last reply. Most text settings are stored
    /// unchecked, and Reset restores the defaults.
    /// </summary>
    internal class TransactionRequest : GatewayClient2 {
        /// <summary>
        /// Zero means "not set". BuildHeader falls back to it for A17 only when no retrieval number
        /// is passed. AdjustmentRequest sends it as A17 only when it is positive and no retrieval
        /// number is set. Only SetTransactionNumber checks for negatives; direct assignment to this
        /// protected internal field skips that check.
        /// </summary>
        protected internal int TransactionNumber;
        /// <summary>
        /// Kept in 0 to 3 by SetCaptureMode. Reset puts it back to 0.
        /// </summary>
        protected internal int CaptureMode;
        /// <summary>
        /// BuildHeader writes "RPT" in A14 when this is true, and an empty A14 value when it is
        /// false.
        /// </summary>
        protected internal bool IsRepeat;
        /// <summary>
        /// AdjustmentRequest.Adjust copies this into A100 only when it is above zero.
        /// SetResponseNumber accepts any value, and Reset in this class does not touch it, so a
        /// value carries over to later requests until it is set again.
        /// </summary>
        private int responseNumber;
        /// <summary>
        /// Sent as A99 by Adjust only when above zero. Like responseNumber, it has no range check
        /// and keeps its value across Reset.
        /// </summary>
        private int processingCode;
        /// <summary>
        /// Limited to 0, 1 or 2 by SetGoodsIndicator and turned into the A64 text by
        /// MapGoodsIndicator. Reset in this class leaves it unchanged.
        /// </summary>
        private int goodsIndicator;
        /// <summary>
        /// Counts only while Token is empty: BuildHeader then sends "TKR" in A79. Reset sets it
        /// back to false.
        /// </summary>
        protected internal bool RequestToken;
        /// <summary>
        /// Reset sets this back to false. No other method in this class reads or writes it.
        /// </summary>
        protected internal bool IsClosed;
        /// <summary>
        /// WriteAccountBlock, WriteTerminalField and ValidateEntryDataSource read the entry data
        /// source, account number and track from this object. SetCardData swaps in another
        /// instance, and Reset clears whichever instance is held at that moment.
        /// </summary>
        protected internal CardData2 CardData = new CardData2();
        /// <summary>
        /// Supplies the tax and descriptor values that WriteAccountBlock writes. Reset in this
        /// class does not clear it.
        /// </summary>
        protected internal Level2Data2 AccountData = new Level2Data2();
        /// <summary>
        /// SetUserName writes this buffer and GetLanguage reads it. WriteMerchantBlock sends it as
        /// B2 inside A30 and also checks it when deciding whether to write that block.
        /// </summary>
        protected internal TextBuffer TerminalNumber = new TextBuffer();
        /// <summary>
        /// SetRawRequest writes this buffer and GetMerchantNumber reads it. It is sent as B1 in the
        /// A30 block.
        /// </summary>
        protected internal TextBuffer MerchantNumber = new TextBuffer();
        protected internal TextBuffer DeveloperId = new TextBuffer();
        /// <summary>
        /// PrepareRequest fills this from the reply. GetExtendedData hands out this same instance,
        /// so anyone holding it sees each later reply overwrite its values.
        /// </summary>
        protected internal ExtendedDataBlock ExtendedData = new ExtendedDataBlock();
        /// <summary>
        /// SetInvoiceNumber writes this buffer and GetOrderId reads it.
        /// </summary>
        protected internal TextBuffer InvoiceNumber = new TextBuffer();
        /// <summary>
        /// Filled through SetRawResponse, which caps it at 25 characters. BuildHeader and Adjust
        /// send it as A67.
        /// </summary>
        protected internal TextBuffer CustomerReference = new TextBuffer();
        /// <summary>
        /// Holds the first part that KeyValidator extracts in SetDeveloperInfo. Reset sets it to
        /// the placeholder "DEVELOPER_ID".
        /// </summary>
        protected internal TextBuffer PurchaseOrder = new TextBuffer();
        /// <summary>
        /// Holds the second part from SetDeveloperInfo. Reset sets it to the placeholder
        /// "DEVELOPER_VERSION".
        /// </summary>
        protected internal TextBuffer ShipToPostalCode = new TextBuffer();
        protected internal TextBuffer CardholderPresent = new TextBuffer();
        protected internal TextBuffer CardPresent = new TextBuffer();
        protected internal TextBuffer CardInputMode = new TextBuffer();
        protected internal TextBuffer CardholderAuthMethod = new TextBuffer();
        protected internal TextBuffer AuthEntity = new TextBuffer();
        protected internal TextBuffer CardInputCapability = new TextBuffer();
        protected internal TextBuffer CardholderAuthCapability = new TextBuffer();
        protected internal TextBuffer CardCaptureCapability = new TextBuffer();
        protected internal TextBuffer OperatingEnvironment = new TextBuffer();
        protected internal TextBuffer CardOutputCapability = new TextBuffer();
        protected internal TextBuffer TerminalOutputCapability = new TextBuffer();
        protected internal TextBuffer PinCaptureCapability = new TextBuffer();
        protected internal TextBuffer ChipConditionCode = new TextBuffer();
        /// <summary>
        /// Reset sets this to "Y". Any other text is stored unchecked through SetRequestedAci or
        /// the RequestedACI setting.
        /// </summary>
        protected internal TextBuffer RequestedAci = new TextBuffer();
        /// <summary>
        /// When filled through SetSurchargeAmount it is either empty or exactly 9 characters.
        /// </summary>
        protected internal TextBuffer SurchargeAmount = new TextBuffer();
        protected internal TextBuffer EmvData = new TextBuffer();
        /// <summary>
        /// PrepareRequest replaces this with reply field A111 on every pass, so a value set by hand
        /// lasts only until the next reply is read.
        /// </summary>
        protected internal TextBuffer ResponseEmvData = new TextBuffer();
        protected internal TextBuffer SecondaryData = new TextBuffer();
        protected internal TextBuffer ExtraData = new TextBuffer();
        /// <summary>
        /// Adjust sends this as A66. Reset does not clear it, so a ship-to name stays for later
        /// requests until it is replaced.
        /// </summary>
        TextBuffer shipToName = new TextBuffer();
        protected internal TextBuffer AlternateMerchantName = new TextBuffer();
        TextBuffer tsysEtb = new TextBuffer();
        /// <summary>
        /// PrepareRequest overwrites this from reply A79. When it is not empty, BuildHeader adds
        /// A32 "1" and sends the token in A79, and ValidateEntryDataSource accepts any entry
        /// source.
        /// </summary>
        protected internal TextBuffer Token = new TextBuffer();
        protected internal TextBuffer AuxiliaryData = new TextBuffer();
        /// <summary>
        /// No defaults are applied here, so RequestedAci and the developer placeholders stay empty
        /// until Reset runs. AdjustmentRequest calls Reset from its own constructor.
        /// </summary>
        public TransactionRequest(Object owner, Object host) : base(owner, host) {
        }
        /// <summary>
        /// Returns TerminalNumber, the buffer that SetUserName writes. BuildHeader calls
        /// base.GetLanguage for A19 instead of this method.
        /// </summary>
        public string GetLanguage() {
            return TerminalNumber.S();
        }
        public string GetMerchantNumber() {
            return MerchantNumber.S();
        }
        public string GetDeveloperId() {
            return DeveloperId.S();
        }
        /// <summary>
        /// Returns the stored integer. AdjustmentRequest hides this name with a string getter and
        /// reaches this version through base.
        /// </summary>
        public int GetTransactionNumber() {
            return TransactionNumber;
        }
        public int GetCaptureMode() {
            return CaptureMode;
        }
        /// <summary>
        /// Reads InvoiceNumber. AdjustmentRequest hides this name with its own GetOrderId over a
        /// separate buffer.
        /// </summary>
        public string GetOrderId() {
            return InvoiceNumber.S();
        }
        public bool GetIsRepeat() {
            return IsRepeat;
        }
        public string GetCustomerReference() {
            return CustomerReference.S();
        }
        public int GetResponseNumber() {
            return responseNumber;
        }
        public int GetProcessingCode() {
            return processingCode;
        }
        public int GetGoodsIndicator() {
            return goodsIndicator;
        }
        public string GetShipToName() {
            return shipToName.S();
        }
        public string GetAlternateMerchantName() {
            return AlternateMerchantName.S();
        }
        public string GetPurchaseOrder() {
            return PurchaseOrder.S();
        }
        public string GetShipToPostalCode() {
            return ShipToPostalCode.S();
        }
        public string GetCardholderPresent() {
            return CardholderPresent.S();
        }
        public string GetCardPresent() {
            return CardPresent.S();
        }
        public string GetCardInputMode() {
            return CardInputMode.S();
        }
        public string GetCardholderAuthMethod() {
            return CardholderAuthMethod.S();
        }
        public string GetAuthEntity() {
            return AuthEntity.S();
        }
        public string GetCardInputCapability() {
            return CardInputCapability.S();
        }
        public string GetCardholderAuthCapability() {
            return CardholderAuthCapability.S();
        }
        public string GetCardCaptureCapability() {
            return CardCaptureCapability.S();
        }
        public string GetOperatingEnvironment() {
            return OperatingEnvironment.S();
        }
        public string GetCardOutputCapability() {
            return CardOutputCapability.S();
        }
        public string GetTerminalOutputCapability() {
            return TerminalOutputCapability.S();
        }
        public string GetPinCaptureCapability() {
            return PinCaptureCapability.S();
        }
        public string GetChipConditionCode() {
            return ChipConditionCode.S();
        }
        public string GetRequestedAci() {
            return RequestedAci.S();
        }
        public string GetSurchargeAmount() {
            return SurchargeAmount.S();
        }
        public string GetEmvData() {
            return EmvData.S();
        }
        public string GetResponseEmvData() {
            return ResponseEmvData.S();
        }
        public string GetSecondaryData() {
            return SecondaryData.S();
        }
        public string GetExtraData() {
            return ExtraData.S();
        }
        public string GetTsysEtb() {
            return tsysEtb.S();
        }
        public bool GetRequestToken() {
            return RequestToken;
        }
        public string GetToken() {
            return Token.S();
        }
        /// <summary>
        /// Returns the held object itself, so changes made through it change this request.
        /// </summary>
        public CardData2 GetCardData() {
            return CardData;
        }
        public Level2Data2 GetAccountData() {
            return AccountData;
        }
        /// <summary>
        /// Returns the live instance that PrepareRequest writes into. It is not a copy.
        /// </summary>
        public ExtendedDataBlock GetExtendedData() {
            return ExtendedData;
        }
        /// <summary>
        /// Stores into TerminalNumber, which GetLanguage returns and the A30 block sends as B2.
        /// </summary>
        public int SetUserName(string value) {
            return TerminalNumber.g(value);
        }
        /// <summary>
        /// Stores into MerchantNumber, which GetMerchantNumber reads back and the A30 block sends
        /// as B1.
        /// </summary>
        public int SetRawRequest(string value) {
            return MerchantNumber.g(value);
        }
        public int SetDeveloperId(string value) {
            return DeveloperId.g(value);
        }
        /// <summary>
        /// A negative TransactionNumber is rejected with code 502. Zero is allowed, and BuildHeader
        /// and Adjust both read zero as "not set".
        /// </summary>
        public int SetTransactionNumber(int value) {
            if (value < 0) throw new EngineException(502, "TransactionNumber cannot be less than zero.");
            TransactionNumber = value;
            return 0;
        }
        public int SetCaptureMode(int value) {
            // Only 0 to 3 are accepted. Adjust reads 3 as a capture and writes A73 as "CAPTURE".
            if (!(value < 0 ? false : value < 4)) throw new EngineException(503, "Invalid CaptureMode.");
            CaptureMode = value;
            return 0;
        }
        /// <summary>
        /// The stored text is read back through GetOrderId.
        /// </summary>
        public int SetInvoiceNumber(string value) {
            return InvoiceNumber.g(value);
        }
        public int SetIsRepeat(bool value) {
            IsRepeat = value;
            return 0;
        }
        /// <summary>
        /// The value is limited to 25 characters through FieldWriter before it is stored in
        /// CustomerReference.
        /// </summary>
        public int SetRawResponse(string value) {
            return FieldWriter.W(CustomerReference, value, 25);
        }
        /// <summary>
        /// No range check is made. Adjust writes A100 only for values above zero, so zero or a
        /// negative value leaves that field out.
        /// </summary>
        public int SetResponseNumber(int value) {
            responseNumber = value;
            return 0;
        }
        /// <summary>
        /// No range check is made. Adjust writes A99 only for values above zero.
        /// </summary>
        public int SetProcessingCode(int value) {
            processingCode = value;
            return 0;
        }
        /// <summary>
        /// Only 0, 1 and 2 are accepted. MapGoodsIndicator turns 1 into "D" and 2 into "P", and 0
        /// adds no A64 field.
        /// </summary>
        public int SetGoodsIndicator(int value) {
            // The field is assigned only after the value passes, so a rejected value keeps the
            // previous indicator.
            switch (value) {
            case 0:
            case 1:
            case 2:
                goodsIndicator = value;
                return 0;
            default:
                throw new EngineException(503, "Invalid GoodsIndicator.");
            }
        }
        /// <summary>
        /// Reset does not call this, so the name survives a Reset.
        /// </summary>
        public int SetShipToName(string value) {
            return shipToName.g(value);
        }
        public int SetAlternateMerchantName(string value) {
            return AlternateMerchantName.g(value);
        }
        public int SetPurchaseOrder(string value) {
            return PurchaseOrder.g(value);
        }
        public int SetShipToPostalCode(string value) {
            return ShipToPostalCode.g(value);
        }
        public int SetCardholderPresent(string value) {
            return CardholderPresent.g(value);
        }
        public int SetCardPresent(string value) {
            return CardPresent.g(value);
        }
        public int SetCardInputMode(string value) {
            return CardInputMode.g(value);
        }
        public int SetCardholderAuthMethod(string value) {
            return CardholderAuthMethod.g(value);
        }
        public int SetAuthEntity(string value) {
            return AuthEntity.g(value);
        }
        public int SetCardInputCapability(string value) {
            return CardInputCapability.g(value);
        }
        public int SetCardholderAuthCapability(string value) {
            return CardholderAuthCapability.g(value);
        }
        public int SetCardCaptureCapability(string value) {
            return CardCaptureCapability.g(value);
        }
        public int SetOperatingEnvironment(string value) {
            return OperatingEnvironment.g(value);
        }
        public int SetCardOutputCapability(string value) {
            return CardOutputCapability.g(value);
        }
        public int SetTerminalOutputCapability(string value) {
            return TerminalOutputCapability.g(value);
        }
        public int SetPinCaptureCapability(string value) {
            return PinCaptureCapability.g(value);
        }
        public int SetChipConditionCode(string value) {
            return ChipConditionCode.g(value);
        }
        public int SetRequestedAci(string value) {
            return RequestedAci.g(value);
        }
        /// <summary>
        /// Formatted into the 9-character form kept by FormatSurchargeAmount, so GetSurchargeAmount
        /// may return a different string than the one given.
        /// </summary>
        public int SetSurchargeAmount(string value) {
            return FormatSurchargeAmount(SurchargeAmount, value);
        }
        public int SetEmvData(string value) {
            return EmvData.g(value);
        }
        public int SetResponseEmvData(string value) {
            return ResponseEmvData.g(value);
        }
        public int SetSecondaryData(string value) {
            return SecondaryData.g(value);
        }
        public int SetExtraData(string value) {
            return ExtraData.g(value);
        }
        public int SetTsysEtb(string value) {
            return tsysEtb.g(value);
        }
        public int SetRequestToken(bool value) {
            RequestToken = value;
            return 0;
        }
        public int SetToken(string value) {
            return Token.g(value);
        }
        /// <summary>
        /// Stores the given instance itself, so changes the caller makes later show up here, and
        /// Reset clears that shared object.
        /// </summary>
        public void SetCardData(CardData2 value) {
            CardData = value;
        }
        /// <summary>
        /// Keeps the instance it is given. WriteAccountBlock then reads the caller's object
        /// directly on each call.
        /// </summary>
        public void SetAccountData(Level2Data2 value) {
            AccountData = value;
        }
        /// <summary>
        /// The value must pass KeyValidator; otherwise code 502 is thrown and nothing is changed.
        /// On success the two parts are written to PurchaseOrder and ShipToPostalCode.
        /// </summary>
        public void SetDeveloperInfo(string value) {
            // KeyValidator fills these two local buffers while it checks the key. They are read
            // only after the check returns true.
            TextBuffer developerId = new TextBuffer();
            TextBuffer version = new TextBuffer();
            if (!KeyValidator.ValidateKeyCheck(value, developerId, version)) {
                throw new EngineException(502, "Invalid DeveloperInfo.");
            }
            // Both parts are stored through plain setters with no further checks.
            SetPurchaseOrder(developerId.S());
            SetShipToPostalCode(version.S());
        }
        /// <summary>
        /// Restores every request setting to its default before the base class resets. Most text
        /// becomes empty. RequestedAci becomes "Y", and PurchaseOrder and ShipToPostalCode get
        /// their placeholder names. ShipToName and AccountData are not touched here.
        /// </summary>
        public override int Reset() {
            // Every argument used in this sequence passes its setter's checks, so these steps do
            // not throw. Zero satisfies the TransactionNumber and CaptureMode checks, and an empty
            // surcharge just clears that buffer.
            SetUserName("");
            SetRawRequest("");
            SetDeveloperId("");
            SetTransactionNumber(0);
            SetCaptureMode(0);
            SetInvoiceNumber("");
            SetIsRepeat(false);
            SetRawResponse("");
            SetAlternateMerchantName("");
            // These placeholders stay until SetDeveloperInfo replaces them with the parts of a
            // valid key.
            SetPurchaseOrder("DEVELOPER_ID");
            SetShipToPostalCode("DEVELOPER_VERSION");
            SetCardholderPresent("");
            SetCardPresent("");
            SetCardInputMode("");
            SetCardholderAuthMethod("");
            SetAuthEntity("");
            SetCardInputCapability("");
            SetCardholderAuthCapability("");
            SetCardCaptureCapability("");
            SetOperatingEnvironment("");
            SetCardOutputCapability("");
            SetTerminalOutputCapability("");
            SetPinCaptureCapability("");
            SetChipConditionCode("");
            SetRequestedAci("Y");
            SetSurchargeAmount("");
            // CardData is cleared in place rather than replaced, so any outside reference to it is
            // cleared too.
            CardData.ResetCard();
            SetEmvData("");
            SetResponseEmvData("");
            // These four buffers are cleared directly rather than through their setters. The
            // result is the same empty value.
            SecondaryData.q();
            ExtraData.q();
            tsysEtb.q();
            RequestToken = false;
            Token.q();
            IsClosed = false;
            // The base reset runs last, after every field in this class is back at its default.
            return base.Reset();
        }
        /// <summary>
        /// Dispatches a named setting. A query returns the current value as text; an assignment
        /// stores the value and returns "". Names not matched here fall through to the base class.
        /// </summary>
        protected internal override string ReadSetting(FieldReader field) {
            // Each branch first matches the setting name with field.c(name). Then field.y() tells
            // a query (true) from an assignment. On assignment, field.c() with no argument
            // supplies the new text.
            bool skip = !field.c("AlternateMerchantName");
            if (!skip) {
                skip = !field.y();
                if (!skip) return GetAlternateMerchantName(); else {
                    SetAlternateMerchantName(field.c());
                    return "";
                }
            } else {
                // DeveloperInfo can only be written. A query for it fails this test and is passed
                // on to the base class.
                skip = !field.c("DeveloperInfo") || field.y();
                // A write is handed to SetDeveloperInfo, so a bad key raises 502 from this call.
                if (!skip) {
                    SetDeveloperInfo(field.c());
                    return "";
                } else {
                    // Each POS name maps one to one onto a point-of-sale buffer, and the text is
                    // stored without checks.
                    skip = !field.c("POSCardholderPresent");
                    if (!skip) {
                        skip = !field.y();
                        if (!skip) return GetCardholderPresent(); else {
                            SetCardholderPresent(field.c());
                            return "";
                        }
                    } else {
                        skip = !field.c("POSCardPresent");
                        if (!skip) {
                            skip = !field.y();
                            if (!skip) return GetCardPresent(); else {
                                SetCardPresent(field.c());
                                return "";
                            }
                        } else {
                            skip = !field.c("POSCardInputMode");
                            if (!skip) {
                                skip = !field.y();
                                if (!skip) return GetCardInputMode(); else {
                                    SetCardInputMode(field.c());
                                    return "";
                                }
                            } else {
                                skip = !field.c("POSCardholderAuthMethod");
                                if (!skip) {
                                    skip = !field.y();
                                    if (!skip) return GetCardholderAuthMethod(); else {
                                        SetCardholderAuthMethod(field.c());
                                        return "";
                                    }
                                } else {
                                    skip = !field.c("POSAuthEntity");
                                    if (!skip) {
                                        skip = !field.y();
                                        if (!skip) return GetAuthEntity(); else {
                                            SetAuthEntity(field.c());
                                            return "";
                                        }
                                    } else {
                                        skip = !field.c("POSCardInputCapability");
                                        if (!skip) {
                                            skip = !field.y();
                                            if (!skip) return GetCardInputCapability(); else {
                                                SetCardInputCapability(field.c());
                                                return "";
                                            }
                                        } else {
                                            skip = !field.c("POSCardholderAuthCapability");
                                            if (!skip) {
                                                skip = !field.y();
                                                if (!skip) return GetCardholderAuthCapability(); else {
                                                    SetCardholderAuthCapability(field.c());
                                                    return "";
                                                }
                                            } else {
                                                skip = !field.c("POSCardCaptureCapability");
                                                if (!skip) {
                                                    skip = !field.y();
                                                    if (!skip) return GetCardCaptureCapability(); else {
                                                        SetCardCaptureCapability(field.c());
                                                        return "";
                                                    }
                                                } else {
                                                    skip = !field.c("POSOperatingEnvironment");
                                                    if (!skip) {
                                                        skip = !field.y();
                                                        if (!skip) return GetOperatingEnvironment(); else {
                                                            SetOperatingEnvironment(field.c());
                                                            return "";
                                                        }
                                                    } else {
                                                        skip = !field.c("POSCardOutputCapability");
                                                        if (!skip) {
                                                            skip = !field.y();
                                                            if (!skip) return GetCardOutputCapability(); else {
                                                                SetCardOutputCapability(field.c());
                                                                return "";
                                                            }
                                                        } else {
                                                            skip = !field.c("POSTerminalOutputCapability");
                                                            if (!skip) {
                                                                skip = !field.y();
                                                                if (!skip) return GetTerminalOutputCapability(); else {
                                                                    SetTerminalOutputCapability(field.c());
                                                                    return "";
                                                                }
                                                            } else {
                                                                skip = !field.c("POSPINCaptureCapability");
                                                                if (!skip) {
                                                                    skip = !field.y();
                                                                    if (!skip) return GetPinCaptureCapability(); else {
                                                                        SetPinCaptureCapability(field.c());
                                                                        return "";
                                                                    }
                                                                } else {
                                                                    skip = !field.c("POSChipConditionCode");
                                                                    if (!skip) {
                                                                        skip = !field.y();
                                                                        if (!skip) return GetChipConditionCode(); else {
                                                                            SetChipConditionCode(field.c());
                                                                            return "";
                                                                        }
                                                                    } else {
                                                                        skip = !field.c("RequestedACI");
                                                                        if (!skip) {
                                                                            skip = !field.y();
                                                                            if (!skip) return GetRequestedAci(); else {
                                                                                SetRequestedAci(field.c());
                                                                                return "";
                                                                            }
                                                                        } else {
                                                                            // An assignment runs the surcharge formatting, so a
                                                                            // malformed value raises 502 here. A query returns
                                                                            // the 9-character stored form, for example
                                                                            // "D00001250" after "1250" was set.
                                                                            skip = !field.c("SurchargeAmount");
                                                                            if (!skip) {
                                                                                skip = !field.y();
                                                                                if (!skip) return GetSurchargeAmount(); else {
                                                                                    SetSurchargeAmount(field.c());
                                                                                    return "";
                                                                                }
                                                                            } else {
                                                                                skip = !field.c("EMVData");
                                                                                if (!skip) {
                                                                                    skip = !field.y();
                                                                                    if (!skip) return GetEmvData(); else {
                                                                                        SetEmvData(field.c());
                                                                                        return "";
                                                                                    }
                                                                                } else {
                                                                                    skip = !field.c("ResponseEMVData");
                                                                                    if (!skip) {
                                                                                        skip = !field.y();
                                                                                        if (!skip) return GetResponseEmvData(); else {
                                                                                            SetResponseEmvData(field.c());
                                                                                            return "";
                                                                                        }
                                                                                    } else {
                                                                                        skip = !field.c("TsysETB");
                                                                                        if (!skip) {
                                                                                            skip = !field.y();
                                                                                            // TsysETB is stored from the raw value rather than
                                                                                            // the processed one, so its text reaches the buffer
                                                                                            // as supplied.
                                                                                            if (!skip) return "" + GetTsysEtb(); else {
                                                                                                SetTsysEtb(field.c());
                                                                                                return "";
                                                                                            }
                                                                                        } else {
                                                                                            skip = !field.c("RequestToken");
                                                                                            if (!skip) {
                                                                                                skip = !field.y();
                                                                                                // Boolean settings are reported as "True" or "False"
                                                                                                // and are parsed through GetBool when set.
                                                                                                if (!skip) return GetRequestToken() ? "True" : "False"; else {
                                                                                                    // field.I() supplies the boolean value for this
                                                                                                    // assignment.
                                                                                                    SetRequestToken(field.I());
                                                                                                    return "";
                                                                                                }
                                                                                            } else {
                                                                                                skip = !field.c("Token");
                                                                                                if (!skip) {
                                                                                                    skip = !field.y();
                                                                                                    if (!skip) return GetToken(); else {
                                                                                                        SetToken(field.c());
                                                                                                        return "";
                                                                                                    }
                                                                                                } else {
                                                                                                    // Any name not matched above is passed to the base
                                                                                                    // class unchanged.
                                                                                                    return base.ReadSetting(field);
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Copies reply fields into ExtendedData and onto this request. A80 and A91 are turned into
        /// numbers and A87 is mapped to a card-type code. The A79 reply becomes the stored Token,
        /// and A111 becomes ResponseEmvData.
        /// </summary>
        protected internal override int PrepareRequest() {
            // result is never changed in this method, so it always returns 0.
            int result = 0;
            // Each reply field is fetched by its tag through GetResponseValue and handed to the
            // matching ExtendedData setter.
            ExtendedData.SetTransactionDate(GetResponseValue("A83"));
            ExtendedData.SetTransactionTime(GetResponseValue("A85"));
            // W wraps only A80 and A91. Every other field in this list reaches its setter as read.
            ExtendedData.SetBatchNumber(W(GetResponseValue("A80")));
            ExtendedData.SetText(GetResponseValue("A81"));
            ExtendedData.SetCode(GetResponseValue("A82"));
            ExtendedData.SetApprovalCode(GetResponseValue("A84"));
            ExtendedData.SetRetrievalNumber(GetResponseValue("A86"));
            // MapCardTypeCode converts A87, so for example "R" stores 3, and an unknown or empty
            // code stores 0.
            ExtendedData.SetCommercialCardType(MapCardTypeCode(GetResponseValue("A87")));
            ExtendedData.SetAvsResult(GetResponseValue("A88"));
            ExtendedData.SetInstallmentAdvice(W(GetResponseValue("A91")));
            ExtendedData.SetCvvResult(GetResponseValue("A93"));
            ExtendedData.SetReturnedAci(GetResponseValue("A95"));
            ExtendedData.SetValidationCode(GetResponseValue("A97"));
            // Reply A17 and A15 go into ExtendedData only. The request's own TransactionNumber
            // field is not updated from the reply.
            ExtendedData.SetTransactionNumber(GetResponseValue("A17"));
            ExtendedData.SetTransactionId(GetResponseValue("A15"));
            // Token is overwritten by the reply each time. An empty A79 clears a token that was
            // set before.
            SetToken(GetResponseValue("A79"));
            ExtendedData.SetCardholderName(GetResponseValue("A96"));
            // g replaces the buffer's contents with the reply value, so an empty A111 leaves
            // ResponseEmvData empty.
            ResponseEmvData.g(GetResponseValue("A111"));
            // A43 gets the amount found by AddDefaults, or an empty string when no matching group
            // exists in the reply.
            TextBuffer amounts = new TextBuffer();
            // The call goes through the virtual AddDefaults, so an override's choice of group
            // decides the authorized amount.
            AddDefaults(amounts);
            ExtendedData.SetAuthorizedAmount(amounts.S());
            return result;
        }
        /// <summary>
        /// Subclasses may override this to pick a different amount group. By default it looks for
        /// type "40", sub-code "01".
        /// </summary>
        protected internal virtual int AddDefaults(TextBuffer buffer) {
            int result = 0;
            // Appends to the buffer it is given. PrepareRequest passes a fresh one, so that buffer
            // ends up holding only the amount found.
            WriteRepeatingGroup(buffer, "40", "01");
            return result;
        }
        /// <summary>
        /// Writes the common header fields. When no retrieval number is given, A17 carries
        /// TransactionNumber; otherwise A86 carries the retrieval number. A token adds A32 "1" and
        /// is sent in A79. With no token, A79 is "TKR" if one is requested and empty if not.
        /// </summary>
        protected internal int BuildHeader(TextBuffer buffer, string retrievalNumber, string amount) {
            int result = 0;
            // Fields land in the buffer in call order: A1, A3, A10, A14, A15, then A17 or A86,
            // then A32, A18, A19, A67 and A79.
            FieldWriter2.f(buffer, "A1", GetUserName());
            FieldWriter2.f(buffer, "A3", GetMerchantId());
            // A10 is fixed at "103" here. AdjustmentRequest writes "101" in its own field list.
            FieldWriter2.f(buffer, "A10", "103");
            FieldWriter2.f(buffer, "A14", GetIsRepeat() ? "RPT" : "");
            FieldWriter2.f(buffer, "A15", amount);
            // When base.D gives zero for retrievalNumber, A17 carries TransactionNumber, which may
            // itself be zero. Any other result sends the retrieval number in A86 and leaves A17
            // out.
            bool skip = !(base.D(retrievalNumber) == 0);
            if (!skip) {
                FieldWriter2.u(buffer, "A17", GetTransactionNumber());
            } else {
                FieldWriter2.f(buffer, "A86", retrievalNumber);
            }
            skip = base.D(GetToken()) <= 0;
            if (!skip) FieldWriter2.f(buffer, "A32", "1");
            FieldWriter2.f(buffer, "A18", GetTerminalId());
            // base.GetLanguage is called here, not this class's GetLanguage, so A19 does not come
            // from TerminalNumber.
            FieldWriter2.f(buffer, "A19", base.GetLanguage());
            FieldWriter2.f(buffer, "A67", GetCustomerReference());
            // This repeats the check used for A32, so A32 "1" and a non-empty token in A79 are
            // always written together.
            skip = base.D(GetToken()) <= 0;
            if (!skip) {
                FieldWriter2.f(buffer, "A79", GetToken());
            } else {
                FieldWriter2.f(buffer, "A79", GetRequestToken() ? "TKR" : "");
            }
            return result;
        }
        /// <summary>
        /// The A30 block is written only when at least one of its two buffers has text. With both
        /// empty, nothing is appended.
        /// </summary>
        protected internal int WriteMerchantBlock(TextBuffer buffer) {
            int result = 0;
            if (!(TerminalNumber.v() != 0 ? true : !(MerchantNumber.v() == 0))) return 0; else {
                // The block is assembled by hand as "<A30>", then the B1 and B2 fields, then
                // "</A30>".
                buffer.D('<');
                buffer.f("A30");
                buffer.D('>');
                FieldWriter2.f(buffer, "B1", GetMerchantNumber());
                // This is this class's GetLanguage, so B2 carries TerminalNumber.
                FieldWriter2.f(buffer, "B2", GetLanguage());
                buffer.f("</");
                buffer.f("A30");
                buffer.D('>');
                return result;
            }
        }
        /// <summary>
        /// Brand 3 is found from the card number for entry sources 0 and 1, or from track data for
        /// sources 2 and 3. For that brand, the A101 descriptor block is written when descriptor 1
        /// or 2 is set. For every other brand, tax fields are written when a tax amount or customer
        /// code is present.
        /// </summary>
        protected internal int WriteAccountBlock(TextBuffer buffer) {
            int result = 0;
            CardBrand brand = new CardBrand();
            bool isSpecialBrand;
            TextBuffer taxIndicator;
            bool skip;
            // Sources 4 and above never count as brand 3, so they always take the tax path below.
            switch (CardData.EntryDataSource()) {
            case 0:
            case 1:
                // The account number is passed to brand.S, then brand.nL runs before brand.c() is
                // compared with 3. DetermineCardType uses the same sequence.
                brand.S(CardData.AccountNumber());
                brand.nL();
                skip = !(brand.c() == 3);
                if (!skip) isSpecialBrand = true; else isSpecialBrand = false;
                break;
            case 2:
            case 3:
                skip = !(CardBrand.FromTrack(CardData.Track1()) == 3);
                if (!skip) isSpecialBrand = true; else isSpecialBrand = false;
                break;
            default:
                isSpecialBrand = false;
                break;
            }
            skip = !isSpecialBrand;
            if (!skip) {
                // The block needs a charge descriptor or a requester name. A ship-to zip alone
                // writes nothing.
                skip = base.D(AccountData.GetAmexChargeDescriptor()) <= 0 && !(base.D(AccountData.GetAmexRequesterName()) > 0);
                if (!skip) {
                    buffer.D('<');
                    buffer.f("A101");
                    buffer.D('>');
                    FieldWriter2.f(buffer, "B1", AccountData.GetAmexChargeDescriptor());
                    FieldWriter2.f(buffer, "B2", AccountData.GetAmexRequesterName());
                    FieldWriter2.f(buffer, "B3", AccountData.GetAmexShippedToZip());
                    buffer.f("</");
                    buffer.f("A101");
                    buffer.D('>');
                }
            } else {
                // With both the tax amount and the purchase order number empty, no A61, A62 or A63
                // fields are written.
                skip = base.D(AccountData.GetTaxAmount()) <= 0 && !(base.D(AccountData.GetPurchaseOrderNumber()) > 0);
                if (!skip) {
                    taxIndicator = new TextBuffer();
                    // Exemption is checked first, so an exempt account sends "2" even when a tax
                    // amount is present.
                    skip = !AccountData.IsTaxExempt();
                    // The tax indicator is "2" when the account is exempt, "0" when no tax amount
                    // is given, and "1" otherwise. For example, a customer code with an empty tax
                    // amount sends A62 "0".
                    if (!skip) {
                        taxIndicator.g("2");
                    } else {
                        skip = !(base.D(AccountData.GetTaxAmount()) == 0);
                        if (!skip) {
                            taxIndicator.g("0");
                        } else {
                            taxIndicator.g("1");
                        }
                    }
                    // The A61 and A63 calls run even when one of the two is empty, as long as the
                    // other passed the test above.
                    FieldWriter2.f(buffer, "A61", AccountData.GetTaxAmount());
                    FieldWriter2.f(buffer, "A62", taxIndicator.S());
                    FieldWriter2.f(buffer, "A63", AccountData.GetPurchaseOrderNumber());
                }
            }
            return result;
        }
        /// <summary>
        /// Card numbers are used when there is no track data. Any EngineException from detection
        /// gives 0 instead of propagating.
        /// </summary>
        protected internal int DetermineCardType(CardData2 card) {
            int result = 0;
            try {
                // Unlike WriteAccountBlock, this chooses between number and track by HasTrackData
                // rather than by the entry data source.
                if (!card.HasTrackData()) {
                    CardBrand brand = new CardBrand();
                    brand.S(card.AccountNumber());
                    brand.nL();
                    // The value is whatever brand.c() reports. Code 3 is the one WriteAccountBlock
                    // treats specially.
                    result = brand.c();
                } else {
                    result = CardBrand.FromTrack(card.Track1());
                }
            } catch (EngineException) {
                result = 0;
            }
            return result;
        }
        /// <summary>
        /// Maps B, D, R and S to 1 to 4. Any other code, including empty, gives 0.
        /// </summary>
        protected internal int MapCardTypeCode(string code) {
            int result = 0;
            // Checks run in the order B, D, R, S and stop at the first match. For example, "S"
            // falls through three tests and gives 4.
            bool skip = !(CompareText(code, "B") == 0);
            if (!skip) {
                result = 1;
            } else {
                skip = !(CompareText(code, "D") == 0);
                if (!skip) {
                    result = 2;
                } else {
                    skip = !(CompareText(code, "R") == 0);
                    if (!skip) {
                        result = 3;
                    } else {
                        skip = !(CompareText(code, "S") == 0);
                        if (!skip) {
                            result = 4;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Replaces the whole buffer. It holds the data type digit, then "1", then the value padded
        /// to 4 characters with spaces. The value is kept only when the data type is 1 and is
        /// blanked otherwise.
        /// </summary>
        protected internal int WriteTerminalField(TextBuffer buffer, string value) {
            // g replaces any text already in the buffer, so the result is always the source digit,
            // then "1", then the padded value.
            buffer.g(FieldWriter.FromInt(CardData.EntryDataSource()));
            buffer.f("1");
            // Example: with source 1 and value "12", the value is kept. With source 0 it is
            // blanked, so only padding follows "01".
            if (!(CardData.EntryDataSource() == 1)) value = "";
            RecordWriter2 padded = new RecordWriter2();
            FieldWriter.L(padded, value, 4, ' ', 2);
            buffer.f(padded.c());
            return 0;
        }
        /// <summary>
        /// Empty input leaves the target empty. A 9-character value starting with D or C is stored
        /// as given. A shorter numeric value gets "D" and leading zeros to reach 9 characters, so
        /// "1250" becomes "D00001250". Longer values, 9-character values starting with neither D nor C
        /// and non-numeric short values throw 502.
        /// </summary>
        private int FormatSurchargeAmount(TextBuffer target, string value) {
            int result = 0;
            // Because the buffer is cleared first, a rejected value leaves no earlier surcharge in
            // place.
            target.q();
            // Empty input stops here with the target cleared. Reset relies on this to clear the
            // surcharge.
            bool skip = base.D(value) <= 0;
            if (!skip) {
                skip = !(base.D(value) == 9);
                if (!skip) {
                    // A 9-character value passes only when it starts with D or C. For example,
                    // "123456789" throws the format error.
                    skip = ComparePrefix(value, "D", 1) != 0 && ComparePrefix(value, "C", 1) != 0;
                    if (!skip) {
                        skip = base.D(value) == 9;
                        if (!skip) throw new EngineException(502, "SurchargeAmount must be 9 characters in length. See help for format information.");
                        target.g(value);
                    } else throw new EngineException(502, "Invalid SurchargeAmount format. See help for format information.");
                } else {
                    // Values longer than 9 characters throw here. Values of 1 to 8 characters go
                    // on to padding.
                    skip = base.D(value) >= 9;
                    if (!skip) {
                        target.f("D");
                        // The pad count is 8 minus the input length, so the "D" prefix plus the
                        // digits always total 9 characters.
                        for (int padding = 0; padding < 8 - base.D(value); padding++) {
                            target.f("0");
                        }
                        // FieldWriter.Z must return true for the value to be accepted. Only the
                        // caller's text is tested, not the added prefix and zeros.
                        skip = FieldWriter.Z(value);
                        if (!skip) throw new EngineException(502, "Invalid SurchargeAmount format. See help for format information.");
                        target.f(value);
                    } else throw new EngineException(502, "Invalid SurchargeAmount format. See help for format information.");
                }
            }
            return result;
        }
        protected internal string MapGoodsIndicator(int value) {
            // Returns empty for every value except 1 and 2. Adjust calls this only for indicators
            // above 0.
            switch (value) {
            case 1:
                return "D";
            case 2:
                return "P";
            case 0:
                break;
            }
            return "";
        }
        /// <summary>
        /// Walks A43[1], A43[2] and so on until a group is missing. The first group whose B1 and B2
        /// match supplies B5 as the amount, with "-" prepended when B4 is "D". Only that first
        /// match is appended.
        /// </summary>
        protected internal int WriteRepeatingGroup(TextBuffer buffer, string typeCode, string subCode) {
            int result = 0;
            int index = 1;
            TextBuffer groupPath = new TextBuffer();
            // groupPath holds the indexed group tag, such as "A43[1]", and is rebuilt with g at
            // the end of each pass.
            groupPath.g("A43");
            groupPath.f("[");
            groupPath.y(index);
            groupPath.f("]");
            // Group indexes start at 1. A reply with no A43[1] appends nothing.
            while (HasResponseValue(groupPath.S())) {
                // path is rebuilt from groupPath for each sub-field, giving tags such as
                // "A43[2]/B1".
                TextBuffer path = new TextBuffer();
                path.g(groupPath.S());
                path.f("/");
                path.f("B1");
                TextBuffer amount;
                // B1 must equal typeCode before B2 is read. A group that fails either test is
                // skipped.
                bool skip = !(CompareText(GetResponseValue(path.S()), typeCode) == 0);
                if (!skip) {
                    path.g(groupPath.S());
                    path.f("/");
                    path.f("B2");
                    skip = !(CompareText(GetResponseValue(path.S()), subCode) == 0);
                    if (!skip) {
                        amount = new TextBuffer();
                        path.g(groupPath.S());
                        path.f("/");
                        path.f("B4");
                        // Example: a group with B1 "40", B2 "01", B4 "D" and B5 "12.00" appends
                        // "-12.00". Any other B4 leaves B5 unsigned.
                        skip = !(CompareText(GetResponseValue(path.S()), "D") == 0);
                        if (!skip) {
                            amount.g("-");
                        }
                        path.g(groupPath.S());
                        path.f("/");
                        path.f("B5");
                        amount.f(GetResponseValue(path.S()));
                        buffer.f(amount.S());
                        // Returning here means later groups that also match are never read.
                        return result;
                    }
                }
                // The index grows only after a miss, and the loop ends at the first absent index
                // even if higher indexes exist.
                index++;
                groupPath.g("A43");
                groupPath.f("[");
                groupPath.y(index);
                groupPath.f("]");
            }
            return result;
        }
        /// <summary>
        /// Entry sources 0 to 7 are accepted. Any other value fails with 593 unless a token is set.
        /// </summary>
        protected internal int ValidateEntryDataSource() {
            int result = 0;
            switch (CardData.EntryDataSource()) {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
            case 6:
            case 7:
                break;
            default:
                // A token makes any source acceptable; for example, source 9 passes when a token
                // is set.
                if (base.D(GetToken()) == 0) throw new EngineException(593, "Invalid EntryDataSource value specified.  Please see help file for valid values for TSYS.");
                break;
            }
            return result;
        }
        /// <summary>
        /// True when the input mode is "C", "F" or "M".
        /// </summary>
        protected internal bool IsCardInputValid() {
            // Any mode other than the three letters, including empty, gives false.
            return !(!CardInputMode.c("C") && !CardInputMode.c("F")) || CardInputMode.c("M");
        }
    }
}

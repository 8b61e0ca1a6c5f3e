/*
 * Holds payment-record data in four classes: a set of purchase detail fields, an alternate
 * merchant's details, a transaction record, and a plain name and value pair. The first two send
 * every text value through a shared StringHelper call with per-field numeric arguments. Their
 * constructors call Reset, so each text field starts out written by its own setter with an empty
 * string. TransactionData writes most of its buffers directly and sends only some through the
 * helper. It can be filled from a CardData2 record, written out as an XML aggregate and read back
 * from one, and WriteXml and ReadXml must use the same root and element names for that to work.
 */
using System;
using System.Runtime.CompilerServices;

namespace PaymentGateway
{
    /// <summary>
    /// Holds twelve text buffers and one int tax indicator. Every text setter goes through the
    /// shared helper and throws away what the helper returns, so a caller of this class never sees
    /// the result of any helper call.
    /// </summary>
    internal class Level2Data4 : System.ICloneable
    {
        /// <summary>
        /// Stored exactly as given, since SetTaxIndicator does no range check. Negative or large
        /// values are kept and come back unchanged from GetTaxIndicator.
        /// </summary>
        private int taxIndicator;

        private TextBuffer customerReferenceNumber = new TextBuffer();
        private TextBuffer destinationCountryCode = new TextBuffer();
        private TextBuffer destinationPostalCode = new TextBuffer();
        private TextBuffer discountAmount = new TextBuffer();

        private TextBuffer dutyAmount = new TextBuffer();
        private TextBuffer freightAmount = new TextBuffer();
        private TextBuffer merchantTaxId = new TextBuffer();
        private TextBuffer shipToPostalCode = new TextBuffer();
        private TextBuffer productDescription = new TextBuffer();
        private TextBuffer purchaseIdentifier = new TextBuffer();
        private TextBuffer shipFromPostalCode = new TextBuffer();

        private TextBuffer taxAmount = new TextBuffer();

        /// <summary>
        /// One helper per instance serves every setter, which pass it the target buffer, the new
        /// value and one to three numbers.
        /// </summary>
        private StringHelper helper = new StringHelper();

        /// <summary>
        /// Field initializers run before the constructor body, so the helper and every buffer
        /// already exist when Reset calls the setters here.
        /// </summary>
        public Level2Data4()
        {
            this.Reset();
        }

        public string GetCustomerReferenceNumber()
{
            return customerReferenceNumber.S();
        }

        public string GetDestinationCountryCode()
        {
            return destinationCountryCode.S();
        }

        public string GetDestinationPostalCode()
        {
            return destinationPostalCode.S();
        }

        public string GetDiscountAmount()
        {
            return discountAmount.S();
        }

        public string GetDutyAmount()
        {
            return dutyAmount.S();
        }

        public string GetFreightAmount()
        {
            return freightAmount.S();
        }

        public string GetMerchantTaxId()
        {
            return merchantTaxId.S();
        }

        public string GetProductDescription()
        {
            return productDescription.S();
        }

        public string GetPurchaseIdentifier()
        {
            return purchaseIdentifier.S();
        }

        public string GetShipFromPostalCode()
        {
            return shipFromPostalCode.S();
        }

        public string GetTaxAmount()
        {
            return taxAmount.S();
        }

        public int GetTaxIndicator()
        {
            return taxIndicator;
        }

        /// <summary>
        /// Tax indicators 1, 2 and 3 map to codes 0, 1 and 2. Any other value gives -1, including the 0
        /// that Reset sets.
        /// </summary>
        public int GetTaxIndicatorCode()
        {
            // Example: after SetTaxIndicator(3) this switch returns 2, and after
            // SetTaxIndicator(4) it falls to the default and returns -1.
            switch (GetTaxIndicator())
            {
                case 1:
                    return 0;
                case 2:
                    return 1;
                case 3:
                    return 2;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Most setters in this class pass a single number to helper.W. The destination country
        /// code uses helper.D with three numbers and the ship-to postal code uses helper.B with
        /// two.
        /// </summary>
        public void SetCustomerReferenceNumber(string value)
{
            helper.W(customerReferenceNumber, value, 17);
        }

        public void SetDestinationCountryCode(string value)
        {
            // Same helper.D arguments, 3, 3 and 2, as MerchantDetails.SetMerchantCountry and
            // TransactionData.SetRespCode.
            helper.D(destinationCountryCode, value, 3, 3, 2);
        }

        public void SetDestinationPostalCode(string value)
        {
            // Destination and ship-from postal codes both pass 9, the same number MerchantDetails
            // passes for its postal code.
            helper.W(destinationPostalCode, value, 9);
        }

        public void SetDiscountAmount(string value)
        {
            // Discount, duty, freight and tax amounts all pass 12 to helper.W, the same number
            // TransactionData.SetTxnAmt passes for the transaction amount.
            helper.W(discountAmount, value, 12);
        }

        public void SetDutyAmount(string value)
        {
            helper.W(dutyAmount, value, 12);
        }

        public void SetFreightAmount(string value)
        {
            helper.W(freightAmount, value, 12);
        }

        public void SetMerchantTaxId(string value)
        {
            helper.W(merchantTaxId, value, 15);
        }

        public void SetShipToPostalCode(string value)
        {
            // This is the only setter in the class that calls helper.B.
            helper.B(shipToPostalCode, value, 3, 2);
        }

        public void SetProductDescription(string value)
        {
            // The product description passes the largest number in this class, 40. The purchase
            // identifier passes 25 and the customer reference number passes 17.
            helper.W(productDescription, value, 40);
        }

        public void SetPurchaseIdentifier(string value)
        {
            helper.W(purchaseIdentifier, value, 25);
        }

        public void SetShipFromPostalCode(string value)
        {
            helper.W(shipFromPostalCode, value, 9);
        }

        public void SetTaxAmount(string value)
        {
            helper.W(taxAmount, value, 12);
        }

        /// <summary>
        /// Reset calls this with 0, which sits outside the 1 to 3 range that GetTaxIndicatorCode
        /// maps.
        /// </summary>
        public void SetTaxIndicator(int value)
        {
            taxIndicator = value;
        }

        /// <summary>
        /// Each text field is cleared by passing "" to its setter, so the empty value goes through
        /// the same helper call as any other value. GetTaxIndicator goes to 0, which GetTaxIndicatorCode reports as
        /// -1.
        /// </summary>
        public void Reset()
        {
            SetTaxAmount("");
            this.SetTaxIndicator(0);
            SetPurchaseIdentifier("");
            SetCustomerReferenceNumber("");
            this.SetDiscountAmount("");
            SetFreightAmount("");
            SetDutyAmount("");
            SetDestinationPostalCode("");
            SetShipFromPostalCode("");
            this.SetDestinationCountryCode("");
            this.SetMerchantTaxId("");
            this.SetProductDescription("");
            // Cleared last, through helper.B like its normal setter, so Reset and an ordinary
            // write take the same route.
            this.SetShipToPostalCode("");
        }

        /// <summary>
        /// MemberwiseClone copies each field's value. The int is independent in the copy, while any
        /// field of reference type points to the same object as in the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// This holds an alternate merchant. Every setter except SetMerchantCity returns the result of its helper
    /// call.
    /// </summary>
    internal sealed class MerchantDetails : System.ICloneable
    {
        /// <summary>
        /// Seven text buffers. They are written only through the setters below, and Reset uses
        /// those same setters.
        /// </summary>
        private TextBuffer merchantName = new TextBuffer();
        private TextBuffer merchantAddress = new TextBuffer();
        private TextBuffer merchantCountry = new TextBuffer();
        private TextBuffer merchantCounty = new TextBuffer();
        private TextBuffer merchantCity = new TextBuffer();
        private TextBuffer merchantState = new TextBuffer();
        private TextBuffer merchantPostalCode = new TextBuffer();
        private StringHelper helper = new StringHelper();

        public MerchantDetails()
        {
            this.Reset();
        }

        public string MerchantName()
        {
            return merchantName.S();
        }

        /// <summary>
        /// Hands back helper.W's result so a caller can check it. Reset calls the same setter and
        /// ignores the value.
        /// </summary>
        public int SetMerchantName(string value)
        {
            return helper.W(merchantName, value, 25);
        }
        public string MerchantAddress()
        {
            return merchantAddress.S();
        }
        public int SetMerchantAddress(string value)
        {
            return helper.W(merchantAddress, value, 20);
        }
        public string MerchantCountry()
        {
            return merchantCountry.S();
        }
        /// <summary>
        /// Country and county both pass 3 and 3 to helper.D and differ only in the last number, 2
        /// for country and 1 for county. State passes 2, 2 and 1.
        /// </summary>
        public int SetMerchantCountry(string value)
        {
            return helper.D(merchantCountry, value, 3, 3, 2);
        }
        public string MerchantCounty()
        {
            return merchantCounty.S();
        }
        public int SetMerchantCounty(string value)
        {
            return helper.D(merchantCounty, value, 3, 3, 1);
        }
        public string MerchantCity()
        {
            return merchantCity.S();
        }
        public void SetMerchantCity(string value)
        {
            helper.W(merchantCity, value, 30);
            // This runs after every write to merchantCity, including the empty one made by Reset.
            merchantCity.y();
        }
        public string MerchantState()
        {
            return merchantState.S();
        }
        public int SetMerchantState(string value)
        {
            // The only setter in the class whose helper.D call starts with 2 rather than 3.
            return helper.D(merchantState, value, 2, 2, 1);
        }
        public string MerchantPostalCode()
        {
            return merchantPostalCode.S();
        }
        public int SetMerchantPostalCode(string value)
        {
            return helper.W(merchantPostalCode, value, 9);
        }

        /// <summary>
        /// Each field is cleared through its own setter, so merchantCity also gets the follow-up call
        /// made in SetMerchantCity.
        /// </summary>
        public void Reset()
        {
            // None of the returned values is checked here, so Reset completes the same way
            // whatever the helper returns for an empty string.
            SetMerchantName("");
            SetMerchantAddress("");
            this.SetMerchantCountry("");
            this.SetMerchantCounty("");
            SetMerchantCity("");
            SetMerchantState("");
            this.SetMerchantPostalCode("");
        }
        /// <summary>
        /// A shallow copy: fields of reference type, the buffers and helper included if they are
        /// classes, end up shared with the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// Flat record of one transaction: 45 text buffers, four int fields and a completion flag.
    /// Thirteen setters pass values through the helper, and all the others store them directly.
    /// </summary>
    internal sealed class TransactionData : IEngineAccess, System.ICloneable
    {
        /// <summary>
        /// Reset sets all four int fields to -1. WriteXml writes each of them through
        /// WriteIntElement, and ReadXml fills them from element text through the base class.
        /// </summary>
        private int expYear;
        private int expMonth;
        private int cardEntryDataSource;
        private int billPaymentTxnInd;
        /// <summary>
        /// Changed only by SetIsComplete and Reset. It is the one field that WriteXml does not
        /// write and ReadXml does not read, so right after ReadXml it is always false.
        /// </summary>
        private bool isComplete;

        private TextBuffer payment = new TextBuffer();
        private TextBuffer txnType = new TextBuffer();
        private TextBuffer refNum = new TextBuffer();
        private TextBuffer orderNum = new TextBuffer();
        private TextBuffer txnAmt = new TextBuffer();
        private TextBuffer txnCurrency = new TextBuffer();
        private TextBuffer authId = new TextBuffer();

        private TextBuffer athNetworkId = new TextBuffer();

        private TextBuffer localDateTime = new TextBuffer();
        private TextBuffer stan = new TextBuffer();
        private TextBuffer tranDateTime = new TextBuffer();
        private TextBuffer respCode = new TextBuffer();
        private TextBuffer acctNum = new TextBuffer();
        private TextBuffer cvvResultCode = new TextBuffer();
        private TextBuffer avsResultCode = new TextBuffer();
        private TextBuffer cardType = new TextBuffer();
        private TextBuffer merchantName = new TextBuffer();
        private TextBuffer merchantAddress = new TextBuffer();
        private TextBuffer merchantCity = new TextBuffer();
        private TextBuffer merchantState = new TextBuffer();
        private TextBuffer merchantCounty = new TextBuffer();
        private TextBuffer merchantPostalCode = new TextBuffer();
        private TextBuffer merchantCountry = new TextBuffer();
        private TextBuffer addAmtCashback = new TextBuffer();
        private TextBuffer addAmtCashbackCurrency = new TextBuffer();
        private TextBuffer securityLevel = new TextBuffer();
        private TextBuffer tokenType = new TextBuffer();
        private TextBuffer token = new TextBuffer();
        private TextBuffer xCodeResponse = new TextBuffer();
        private TextBuffer aci = new TextBuffer();
        private TextBuffer marketSpecificDataInd = new TextBuffer();
        private TextBuffer cardLevelResult = new TextBuffer();
        private TextBuffer transactionId = new TextBuffer();
        private TextBuffer posData = new TextBuffer();

        private TextBuffer mcmsdi = new TextBuffer();

        private TextBuffer ccvErrorCode = new TextBuffer();

        private TextBuffer posEntryModeChange = new TextBuffer();
        private TextBuffer validationCode = new TextBuffer();
        private TextBuffer discPosEntry = new TextBuffer();
        private TextBuffer discRespCode = new TextBuffer();
        private TextBuffer discTransQualifier = new TextBuffer();
        private TextBuffer goodsSoldCode = new TextBuffer();

        private TextBuffer amexXid = new TextBuffer();

        private TextBuffer safeKey = new TextBuffer();

        private TextBuffer cavvResultCode = new TextBuffer();
        /// <summary>
        /// Used only by the setters for AuthId, LocalDateTime, RespCode, Stan, TranDateTime,
        /// TxnAmt, TransactionId, ValidationCode, DiscRespCode, DiscTransQualifier, AvsResultCode,
        /// CvvResultCode and DiscPosEntry.
        /// </summary>
        private StringHelper helper = new StringHelper();

        /// <summary>
        /// The base class gets a fresh object. Field initializers have already run when Reset is
        /// called, so every buffer it clears exists.
        /// </summary>
        public TransactionData()
            : base(new System.Object())
        {
            this.Reset();
        }

        public string AuthId()
        {
            return authId.S();
        }

        public void SetAuthId(string value)
        {
            // Like every setter in this class it returns void, so the helper's result is dropped.
            helper.W(authId, value, 8);
        }

        public string LocalDateTime()
        {
            return localDateTime.S();
        }

        public void SetLocalDateTime(string value)
        {
            // LocalDateTime and TranDateTime both pass 14, 14 and 2 to helper.D. STAN passes 6, 6
            // and 2, and RespCode passes 3, 3 and 2.
            helper.D(localDateTime, value, 14, 14, 2);
        }

        public string RespCode()
        {
            return respCode.S();
        }

        public void SetRespCode(string value)
        {
            helper.D(respCode, value, 3, 3, 2);
        }

        public string Stan()
        {
            return stan.S();
        }

        public void SetStan(string value)
        {
            helper.D(stan, value, 6, 6, 2);
        }

        public string TranDateTime()
        {
            return tranDateTime.S();
        }

        public void SetTranDateTime(string value)
        {
            helper.D(tranDateTime, value, 14, 14, 2);
        }

        public string TxnAmt()
        {
            return txnAmt.S();
        }

        public void SetTxnAmt(string value)
        {
            // Passes 12, matching the amount setters in Level2Data4. TransactionId passes 20.
            helper.W(txnAmt, value, 12);
        }

        public string TransactionId()
        {
            return transactionId.S();
        }

        public void SetTransactionId(string value)
        {
            helper.W(transactionId, value, 20);
        }

        public string ValidationCode()
        {
            return validationCode.S();
        }

        public void SetValidationCode(string value)
        {
            // The only helper.D call in this class whose last number is 0. The Disc setters pass 1
            // and the date, STAN and response setters pass 2.
            helper.D(validationCode, value, 6, 6, 0);
        }

        public string DiscRespCode()
        {
            return discRespCode.S();
        }

        public void SetDiscRespCode(string value)
        {
            helper.D(discRespCode, value, 2, 2, 1);
        }

        public string DiscTransQualifier()
        {
            return discTransQualifier.S();
        }

        public void SetDiscTransQualifier(string value)
        {
            helper.D(discTransQualifier, value, 2, 2, 1);
        }

        public string AvsResultCode()
        {
            return avsResultCode.S();
        }

        public void SetAvsResultCode(string value)
        {
            // The AVS result passes 1 to helper.W and the CVV result passes 6.
            helper.W(avsResultCode, value, 1);
        }

        public string CvvResultCode()
        {
            return cvvResultCode.S();
        }

        public void SetCvvResultCode(string value)
        {
            helper.W(cvvResultCode, value, 6);
        }

        public string AcctNum()
        {
            return acctNum.S();
        }

        public void SetAcctNum(string value)
        {
            // Written straight to the buffer. LoadFromRecord's track branches write acctNum
            // directly as well, and only its last branch uses this setter.
            acctNum.g(value);
        }

        public int ExpYear()
        {
            return expYear;
        }

        public void SetExpYear(int value)
        {
            // No range check. Reset sets -1, LoadFromRecord fills it from track text or the card
            // record, and ReadXml fills it from the ExpYear element.
            expYear = value;
        }

        public int ExpMonth()
        {
            return expMonth;
        }

        public void SetExpMonth(int value)
        {
            expMonth = value;
        }

        public int CardEntryDataSource()
        {
            return cardEntryDataSource;
        }

        public void SetCardEntryDataSource(int value)
        {
            // LoadFromRecord calls this before looking at any track, and again in its last branch
            // with the same value.
            cardEntryDataSource = value;
        }

        public string DiscPosEntry()
        {
            return discPosEntry.S();
        }

        public void SetDiscPosEntry(string value)
        {
            helper.D(discPosEntry, value, 4, 4, 1);
        }

        public bool IsComplete()
        {
            return isComplete;
        }

        /// <summary>
        /// Nothing in this class sets the flag to true. Only outside callers change it from the
        /// false that Reset leaves.
        /// </summary>
        public void SetIsComplete(bool value)
        {
            isComplete = value;
        }

        /// <summary>
        /// This setter and every text setter after it write straight to their buffers with no
        /// helper step.
        /// </summary>
        public void SetCardType(string value)
        {
            cardType.g(value);
        }

        public string CardType()
        {
            return cardType.S();
        }

        public void SetCavvResultCode(string value)
        {
            cavvResultCode.g(value);
        }

        public string CavvResultCode()
        {
            return cavvResultCode.S();
        }

        public void SetSafeKey(string value)
        {
            safeKey.g(value);
        }

        public string SafeKey()
        {
            return safeKey.S();
        }

        public void SetRefNum(string value)
        {
            refNum.g(value);
        }

        public string RefNum()
        {
            return refNum.S();
        }

        public void SetTxnType(string value)
        {
            txnType.g(value);
        }

        public string TxnType()
        {
            return txnType.S();
        }

        public void SetPayment(string value)
        {
            payment.g(value);
        }

        public string Payment()
        {
            return payment.S();
        }

        public void SetOrderNum(string value)
        {
            orderNum.g(value);
        }

        public string OrderNum()
        {
            return orderNum.S();
        }

        public void SetTxnCurrency(string value)
        {
            txnCurrency.g(value);
        }

        public string TxnCurrency()
        {
            return txnCurrency.S();
        }

        /// <summary>
        /// Merchant fields here are stored as given, unlike the MerchantDetails setters, which pass
        /// the same kind of values through the helper.
        /// </summary>
        public void SetMerchantName(string value)
        {
            merchantName.g(value);
        }

        public string MerchantName()
        {
            return merchantName.S();
        }

        public void SetMerchantAddress(string value)
        {
            merchantAddress.g(value);
        }

        public string MerchantAddress()
        {
            return merchantAddress.S();
        }

        public void SetMerchantCity(string value)
        {
            merchantCity.g(value);
        }

        public string MerchantCity()
        {
            return merchantCity.S();
        }

        public void SetMerchantState(string value)
        {
            merchantState.g(value);
        }

        public string MerchantState()
        {
            return merchantState.S();
        }

        public void SetMerchantCounty(string value)
        {
            merchantCounty.g(value);
        }

        public string MerchantCounty()
        {
            return merchantCounty.S();
        }

        public void SetMerchantPostalCode(string value)
        {
            merchantPostalCode.g(value);
        }

        public string MerchantPostalCode()
        {
            return merchantPostalCode.S();
        }

        public void SetMerchantCountry(string value)
        {
            merchantCountry.g(value);
        }

        public string MerchantCountry()
        {
            return merchantCountry.S();
        }

        public void SetAddAmtCashback(string value)
        {
            addAmtCashback.g(value);
        }

        public string AddAmtCashback()
        {
            return addAmtCashback.S();
        }

        public void SetAddAmtCashbackCurrency(string value)
        {
            addAmtCashbackCurrency.g(value);
        }

        public string AddAmtCashbackCurrency()
        {
            return addAmtCashbackCurrency.S();
        }

        public void SetBillPaymentTxnInd(int value)
        {
            // Stored without checks. Reset puts -1 here, and WriteXml writes it as BillPymtTxnInd.
            billPaymentTxnInd = value;
        }

        public int BillPaymentTxnInd()
        {
            return billPaymentTxnInd;
        }

        public void SetSecurityLevel(string value)
        {
            securityLevel.g(value);
        }

        public string SecurityLevel()
        {
            return securityLevel.S();
        }

        public void SetTokenType(string value)
        {
            tokenType.g(value);
        }

        public string TokenType()
        {
            return tokenType.S();
        }

        public void SetToken(string value)
        {
            token.g(value);
        }

        public string Token()
        {
            return token.S();
        }

        public void SetXCodeResponse(string value)
        {
            xCodeResponse.g(value);
        }

        public string XCodeResponse()
        {
            return xCodeResponse.S();
        }

        public void SetAci(string value)
        {
            aci.g(value);
        }

        public string Aci()
        {
            return aci.S();
        }

        public void SetMarketSpecificDataInd(string value)
        {
            marketSpecificDataInd.g(value);
        }

        public string MarketSpecificDataInd()
        {
            return marketSpecificDataInd.S();
        }

        public void SetCardLevelResult(string value)
        {
            cardLevelResult.g(value);
        }

        public string CardLevelResult()
        {
            return cardLevelResult.S();
        }

        public void SetMcmsdi(string value)
        {
            mcmsdi.g(value);
        }

        public string Mcmsdi()
        {
            return mcmsdi.S();
        }

        public void SetCcvErrorCode(string value)
        {
            ccvErrorCode.g(value);
        }

        public string CcvErrorCode()
        {
            return ccvErrorCode.S();
        }

        public void SetPosEntryModeChange(string value)
        {
            posEntryModeChange.g(value);
        }

        public string PosEntryModeChange()
        {
            return posEntryModeChange.S();
        }

        public void SetPosData(string value)
        {
            posData.g(value);
        }

        public string PosData()
        {
            return posData.S();
        }

        public void SetGoodsSoldCode(string value)
        {
            goodsSoldCode.g(value);
        }

        public string GoodsSoldCode()
        {
            return goodsSoldCode.S();

        }

        public void SetAmexXid(string value)
        {
            amexXid.g(value);
        }

        public string AmexXid()
        {
            return amexXid.S();
        }

        public void SetAthNetworkId(string value)
        {
            athNetworkId.g(value);
        }

        public string AthNetworkId()
        {
            return athNetworkId.S();
        }

        /// <summary>
        /// Clears all 45 buffers directly with q() in declaration order instead of calling the
        /// setters, so no helper call runs during a reset. A buffer field added later needs its own
        /// line here, or it keeps its contents across Reset.
        /// </summary>
        public void Reset()
        {
            payment.q();
            txnType.q();
            refNum.q();
            orderNum.q();
            txnAmt.q();
            txnCurrency.q();
            authId.q();
            athNetworkId.q();
            localDateTime.q();
            stan.q();
            tranDateTime.q();
            respCode.q();
            acctNum.q();
            cvvResultCode.q();
            avsResultCode.q();
            cardType.q();
            merchantName.q();
            merchantAddress.q();
            merchantCity.q();
            merchantState.q();
            merchantCounty.q();
            merchantPostalCode.q();
            merchantCountry.q();
            addAmtCashback.q();
            addAmtCashbackCurrency.q();
            securityLevel.q();
            tokenType.q();
            token.q();
            xCodeResponse.q();
            aci.q();
            marketSpecificDataInd.q();
            cardLevelResult.q();
            transactionId.q();
            mcmsdi.q();
            ccvErrorCode.q();
            posEntryModeChange.q();
            validationCode.q();
            discPosEntry.q();
            discRespCode.q();
            discTransQualifier.q();
            posData.q();
            goodsSoldCode.q();
            amexXid.q();
            safeKey.q();
            cavvResultCode.q();
            // These -1 values and the false flag are what WriteXml sees for any field nothing has
            // set since the last Reset.
            billPaymentTxnInd = -1;
            expYear = -1;
            expMonth = -1;
            cardEntryDataSource = -1;
            isComplete = false;
        }

        /// <summary>
        /// Chooses a branch with HasTrack1Data, then HasTrack2Data, and otherwise copies the card's
        /// separate account number, month and year. result is never changed, so every path, the
        /// early returns included, gives 0.
        /// </summary>
        public int LoadFromRecord(CardData2 card)
        {
            int result = 0;
            TextBuffer track = new TextBuffer();
            // Runs before any branch, so even an early return leaves the entry data source taken
            // from the card.
            SetCardEntryDataSource(card.EntryDataSource());
            if (card.HasTrack1Data())
            {
                track.g(card.Track1());
                // An empty track returns here with only the entry data source changed. acctNum and
                // both expiry fields keep what they held.
                if (track.v() == 0) return 0;
                int firstCaret = track.Z('^');
                int secondCaret = track.s('^', firstCaret + 1);
                // Both '^' searches must succeed. If either gives -1, the method returns before
                // acctNum or the expiry is touched. The second search starts one past the first
                // result.
                if (firstCaret == -1 || secondCaret == -1) return 0;
                acctNum.v(track.tV(1), firstCaret - 1);
                // The extracted account number goes into a CardBrand, and acctNum is then
                // overwritten with brand.O() after brand.D(). What is stored is that result, not
                // the raw track text.
                CardBrand brand = new CardBrand();
                brand.S(acctNum.S());
                brand.D();
                acctNum.g(brand.O());
                TextBuffer datePart = new TextBuffer();
                // The two characters read at offset +1 from the second caret go to ExpYear and
                // those at +3 go to ExpMonth, so the year is expected before the month.
                datePart.v(track.tV(secondCaret + 1), 2);
                SetExpYear(datePart.h());
                datePart.v(track.tV(secondCaret + 3), 2);
                SetExpMonth(datePart.h());
            }
            else if (card.HasTrack2Data())
            {
                track.g(card.Track1());
                if (track.v() == 0) return 0;
                // This branch needs only one separator, '=', and a -1 from the search returns 0
                // with acctNum unchanged.
                int separator = track.Z('=');
                if (separator == -1) return 0;
                // Passes the whole track text and the separator index, where the first branch
                // passes track.tV(1) and firstCaret - 1.
                acctNum.v(track.S(), separator);
                CardBrand brand = new CardBrand();
                brand.S(acctNum.S());
                brand.D();
                acctNum.g(brand.O());
                TextBuffer datePart = new TextBuffer();
                // Same offsets as the caret branch, +1 for the year and +3 for the month, counted
                // from the '=' position.
                datePart.v(track.tV(separator + 1), 2);
                SetExpYear(datePart.h());
                datePart.v(track.tV(separator + 3), 2);
                SetExpMonth(datePart.h());
            }
            else
            {
                // Repeats the entry data source call made above with the same value. The account
                // number and expiry then go through the public setters, with no CardBrand step.
                SetCardEntryDataSource(card.EntryDataSource());
                SetAcctNum(card.AccountNumber());
                SetExpMonth(card.ExpirationMonth());
                SetExpYear(card.ExpirationYear());
            }
            return result;
        }

        /// <summary>
        /// Builds the document in buffer: the declaration, the root element, then one element per
        /// field in a fixed order. Text fields that are empty produce no element because
        /// WriteElement skips them, and isComplete is never written.
        /// </summary>
        public void WriteXml(TextBuffer buffer)
        {
            buffer.g("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            buffer.f("<");
            buffer.f("FDMSRcDetailAggregate");
            buffer.f(">");
            WriteElement(buffer, "Payment", Payment());
            WriteElement(buffer, "TxnType", TxnType());
            WriteElement(buffer, "RefNum", RefNum());
            WriteElement(buffer, "OrderNum", OrderNum());
            WriteElement(buffer, "TxnAmt", TxnAmt());
            WriteElement(buffer, "TxnCrncy", TxnCurrency());
            WriteElement(buffer, "AuthID", AuthId());
            WriteElement(buffer, "AthNtwkID", AthNetworkId());
            WriteElement(buffer, "LocalDateTime", LocalDateTime());
            WriteElement(buffer, "STAN", Stan());
            WriteElement(buffer, "TranDateTime", TranDateTime());
            WriteElement(buffer, "RespCode", RespCode());
            WriteElement(buffer, "AcctNum", AcctNum());
            // The four ints go through WriteIntElement. After a Reset they carry -1 into it unless
            // something set them.
            WriteIntElement(buffer, "ExpYear", ExpYear());
            WriteIntElement(buffer, "ExpMonth", ExpMonth());
            WriteIntElement(buffer, "CardEntryDataSource", CardEntryDataSource());
            WriteElement(buffer, "CVVResultCode", CvvResultCode());
            WriteElement(buffer, "AVSResultCode", AvsResultCode());
            WriteElement(buffer, "CardType", CardType());
            WriteElement(buffer, "MerchName", MerchantName());
            WriteElement(buffer, "MerchAddr", MerchantAddress());
            WriteElement(buffer, "MerchCity", MerchantCity());
            WriteElement(buffer, "MerchState", MerchantState());
            WriteElement(buffer, "MerchCnty", MerchantCounty());
            WriteElement(buffer, "MerchPostalCode", MerchantPostalCode());
            WriteElement(buffer, "MerchCtry", MerchantCountry());
            WriteElement(buffer, "AddAmtCashback", AddAmtCashback());
            WriteElement(buffer, "AddAmtCashbackCrncy", AddAmtCashbackCurrency());
            WriteIntElement(buffer, "BillPymtTxnInd", BillPaymentTxnInd());
            WriteElement(buffer, "SctyLvl", SecurityLevel());
            WriteElement(buffer, "TknType", TokenType());
            WriteElement(buffer, "Tkn", Token());
            WriteElement(buffer, "XCodeResp", XCodeResponse());
            WriteElement(buffer, "ACI", Aci());
            WriteElement(buffer, "MrktSpecificDataInd", MarketSpecificDataInd());
            WriteElement(buffer, "CardLevelResult", CardLevelResult());
            WriteElement(buffer, "TransactionId", TransactionId());
            WriteElement(buffer, "MCMSDI", Mcmsdi());
            WriteElement(buffer, "CCVErrorCode", CcvErrorCode());
            WriteElement(buffer, "POSEntryModeChg", PosEntryModeChange());
            WriteElement(buffer, "ValidationCode", ValidationCode());
            WriteElement(buffer, "DiscPOSEntry", DiscPosEntry());
            WriteElement(buffer, "DiscRespCode", DiscRespCode());
            WriteElement(buffer, "POSData", PosData());
            WriteElement(buffer, "DiscTransQualifier", DiscTransQualifier());
            WriteElement(buffer, "GdSoldCd", GoodsSoldCode());
            WriteElement(buffer, "AmexXID", AmexXid());
            WriteElement(buffer, "SafeKey", SafeKey());
            WriteElement(buffer, "CAVVResultCode", CavvResultCode());
            // The root name here must stay the same as the one ReadXml builds its lookup path
            // from.
            buffer.f("</");
            buffer.f("FDMSRcDetailAggregate");
            buffer.f(">");
        }

        /// <summary>
        /// Parses an aggregate written in WriteXml's format, using the same element name for each
        /// field.
        /// </summary>
        public void ReadXml(string xml)
        {
            XmlDocumentReader reader = new XmlDocumentReader(null, new System.Object());
            XmlFieldReader fields = new XmlFieldReader();
            TextBuffer path = new TextBuffer();
            // Runs before parsing, so if the root check fails and the method throws, the object is
            // already cleared and none of its earlier values remain.
            this.Reset();
            reader.p(true);
            reader.g(xml);
            // The three pieces given to path are "/", the root name and "/", matching the root
            // element that WriteXml writes.
            path.f("/");
            path.f("FDMSRcDetailAggregate");
            path.f("/");
            // Fields are read only when reader.bI accepts this path. Otherwise control skips the
            // block and reaches the throw.
            if (reader.bI(path.S()))
            {
                // Every setter is called whether or not its element is present. A field's value
                // after ReadXml therefore comes from what fields.i gives for that name, not from
                // Reset.
                SetPayment(fields.i(reader, path.S(), "Payment"));
                SetTxnType(fields.i(reader, path.S(), "TxnType"));
                SetRefNum(fields.i(reader, path.S(), "RefNum"));
                SetOrderNum(fields.i(reader, path.S(), "OrderNum"));
                SetTxnAmt(fields.i(reader, path.S(), "TxnAmt"));
                SetTxnCurrency(fields.i(reader, path.S(), "TxnCrncy"));
                SetAuthId(fields.i(reader, path.S(), "AuthID"));
                SetAthNetworkId(fields.i(reader, path.S(), "AthNtwkID"));
                SetLocalDateTime(fields.i(reader, path.S(), "LocalDateTime"));
                SetStan(fields.i(reader, path.S(), "STAN"));
                SetTranDateTime(fields.i(reader, path.S(), "TranDateTime"));
                SetRespCode(fields.i(reader, path.S(), "RespCode"));
                SetAcctNum(fields.i(reader, path.S(), "AcctNum"));
                // Text for the four int fields goes through the base class's W before reaching the
                // setters. This is the only use of a base member apart from the constructor.
                SetExpYear(base.W(fields.i(reader, path.S(), "ExpYear")));
                SetExpMonth(base.W(fields.i(reader, path.S(), "ExpMonth")));
                SetCardEntryDataSource(base.W(fields.i(reader, path.S(), "CardEntryDataSource")));
                SetCvvResultCode(fields.i(reader, path.S(), "CVVResultCode"));
                SetAvsResultCode(fields.i(reader, path.S(), "AVSResultCode"));
                SetCardType(fields.i(reader, path.S(), "CardType"));
                SetMerchantName(fields.i(reader, path.S(), "MerchName"));
                SetMerchantAddress(fields.i(reader, path.S(), "MerchAddr"));
                SetMerchantCity(fields.i(reader, path.S(), "MerchCity"));
                SetMerchantState(fields.i(reader, path.S(), "MerchState"));
                SetMerchantCounty(fields.i(reader, path.S(), "MerchCnty"));
                SetMerchantPostalCode(fields.i(reader, path.S(), "MerchPostalCode"));
                SetMerchantCountry(fields.i(reader, path.S(), "MerchCtry"));
                SetAddAmtCashback(fields.i(reader, path.S(), "AddAmtCashback"));
                SetAddAmtCashbackCurrency(fields.i(reader, path.S(), "AddAmtCashbackCrncy"));
                SetBillPaymentTxnInd(base.W(fields.i(reader, path.S(), "BillPymtTxnInd")));
                SetSecurityLevel(fields.i(reader, path.S(), "SctyLvl"));
                SetTokenType(fields.i(reader, path.S(), "TknType"));
                SetToken(fields.i(reader, path.S(), "Tkn"));
                SetXCodeResponse(fields.i(reader, path.S(), "XCodeResp"));
                SetAci(fields.i(reader, path.S(), "ACI"));
                SetMarketSpecificDataInd(fields.i(reader, path.S(), "MrktSpecificDataInd"));
                SetCardLevelResult(fields.i(reader, path.S(), "CardLevelResult"));
                SetTransactionId(fields.i(reader, path.S(), "TransactionId"));
                SetMcmsdi(fields.i(reader, path.S(), "MCMSDI"));
                SetCcvErrorCode(fields.i(reader, path.S(), "CCVErrorCode"));
                SetPosEntryModeChange(fields.i(reader, path.S(), "POSEntryModeChg"));
                SetValidationCode(fields.i(reader, path.S(), "ValidationCode"));
                SetDiscPosEntry(fields.i(reader, path.S(), "DiscPOSEntry"));
                SetDiscRespCode(fields.i(reader, path.S(), "DiscRespCode"));
                SetPosData(fields.i(reader, path.S(), "POSData"));
                SetDiscTransQualifier(fields.i(reader, path.S(), "DiscTransQualifier"));
                SetGoodsSoldCode(fields.i(reader, path.S(), "GdSoldCd"));
                SetAmexXid(fields.i(reader, path.S(), "AmexXID"));
                SetSafeKey(fields.i(reader, path.S(), "SafeKey"));
                SetCavvResultCode(fields.i(reader, path.S(), "CAVVResultCode"));
                // Returning here is what keeps a successful read from reaching the throw below.
                return;
            }
            // The only exception ReadXml throws itself. isComplete is false whether or not this is
            // reached.
            throw new EngineException(529, "Invalid XML aggregate.");
        }

        /// <summary>
        /// Turns the int into text through a temporary TextBuffer and then takes the same path as
        /// text values. An int whose text form is empty is left out, just as empty strings are.
        /// </summary>
        private static void WriteIntElement(TextBuffer buffer, string name, int value)
        {
            TextBuffer text = new TextBuffer();
            text.y(value);
            WriteElement(buffer, name, text.S());
        }

        /// <summary>
        /// Example: name "STAN" with value "000123" sends the pieces &lt;, STAN, &gt;, 000123,
        /// &lt;/, STAN and &gt; to buffer in that order. A null or empty value sends nothing, so
        /// the element is omitted.
        /// </summary>
        private static void WriteElement(TextBuffer buffer, string name, string value)
        {
            // The cast to object makes the null test a reference comparison, unaffected by the
            // string == operator. The length test then drops empty values.
            if (!((object)value == null || value.Length <= 0))
            {
                buffer.f("<");
                buffer.f(name);
                buffer.f(">");
                buffer.f(value);
                buffer.f("</");
                buffer.f(name);
                buffer.f(">");
            }
        }

        /// <summary>
        /// MemberwiseClone copies each field's value. The ints and the flag are independent in the
        /// copy, while fields of reference type refer to the same objects as in the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// Name and value holder. Both strings default to empty, and nothing stops a caller from
    /// setting either to null through the setters or constructors.
    /// </summary>
    internal class NameValuePair2 : System.ICloneable
    {
        /// <summary>
        /// Both fields are strings, which are immutable, so a change made through SetName or
        /// SetValue on the copy never shows in the original, or the other way round.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        private string name = "";
        private string value = "";

        public NameValuePair2()
        {
        }

        /// <summary>
        /// The value starts empty, as with the parameterless constructor, so only the name differs.
        /// </summary>
        public NameValuePair2(string name)
        {
            this.name = name;
            this.value = "";
        }

        /// <summary>
        /// Stores both arguments as given, null included, with no trimming or checks.
        /// </summary>
        public NameValuePair2(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        public string Name()
        {
            return name;
        }

        public string Value()
        {
            return this.value;
        }

        public void SetName(string name)
        {
            this.name = name;
        }

        public void SetValue(string value)
        {
            this.value = value;
        }
    }
}

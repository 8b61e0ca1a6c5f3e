/*
 * Two classes live here. EmvTagSet is a response-data holder that keeps thirteen TextBuffer
 * fields, each reached through a Read/Measure method pair. ResetAll and the constructor both go
 * through InitBuffers to bring every buffer back to its starting state, and Duplicate gives a copy
 * its own buffers. PinpadTransaction is a gateway transaction that builds its request body from a
 * fixed sequence of groups, adding a PIN group when EMV data is present. It maps the EMVOnlinePIN
 * and EMVOnlineKSN settings onto the same values that group writes, and forwards connection,
 * error, status and packet events to an optional host.
 */
using System;










namespace PaymentGateway
{
    internal class EmvTagSet : ResponseData3
    {
        /// <summary>
        /// The copy gets its own TextBuffer instances (the base fields through Clone), so writing
        /// through a Measure method or a reset on either object leaves the other unchanged.
        /// </summary>
        public object Duplicate()
        {
            EmvTagSet copy = (EmvTagSet)Clone();
            // The cast on the line above needs Clone to return an EmvTagSet, otherwise it throws
            // InvalidCastException before any buffer is copied.
            copy._credit = TextBuffer.Copy(_credit);
            copy._checking = TextBuffer.Copy(_checking);
            copy._savings = TextBuffer.Copy(_savings);
            copy._ebtfoodstamp = TextBuffer.Copy(_ebtfoodstamp);
            copy._ebtcash = TextBuffer.Copy(_ebtcash);
            copy._transactionaccount = TextBuffer.Copy(_transactionaccount);
            copy._fsafood = TextBuffer.Copy(_fsafood);
            copy._utility = TextBuffer.Copy(_utility);
            copy._telecommunication = TextBuffer.Copy(_telecommunication);
            copy._retail = TextBuffer.Copy(_retail);
            copy._giftcardpurchase = TextBuffer.Copy(_giftcardpurchase);
            copy._giftcardredemption = TextBuffer.Copy(_giftcardredemption);
            copy._market = TextBuffer.Copy(_market);
            return copy;
        }
        /// <summary>
        /// Buffer names do not match the accessor names: _credit backs Aid, _checking Issuer,
        /// _savings Terminal, _ebtfoodstamp Card, _ebtcash Processing, _transactionaccount Reader,
        /// _fsafood Response, _utility Error, _telecommunication Pin, _retail Key,
        /// _giftcardpurchase Config, _giftcardredemption Service, and _market is reached only
        /// through MeasureLookup.
        /// </summary>
        private TextBuffer _credit = new TextBuffer();

        private TextBuffer _checking = new TextBuffer();

        private TextBuffer _savings = new TextBuffer();

        private TextBuffer _ebtfoodstamp = new TextBuffer();

        private TextBuffer _ebtcash = new TextBuffer();

        private TextBuffer _transactionaccount = new TextBuffer();

        private TextBuffer _fsafood = new TextBuffer();

        private TextBuffer _utility = new TextBuffer();

        private TextBuffer _telecommunication = new TextBuffer();

        private TextBuffer _retail = new TextBuffer();

        private TextBuffer _giftcardpurchase = new TextBuffer();

        private TextBuffer _giftcardredemption = new TextBuffer();

        private TextBuffer _market = new TextBuffer();

        /// <summary>
        /// Field initializers have already created every buffer by the time InitBuffers runs here,
        /// so only its q calls take effect on construction.
        /// </summary>
        public EmvTagSet()
        {
            this.InitBuffers();
        }

        /// <summary>
        /// Every Read method returns its buffer's S() result, and every Measure method returns the
        /// int that its buffer's g gives for val; neither touches any other buffer.
        /// </summary>
        public String ReadAid()
        {
            return this._credit.S();
        }

        public int MeasureAid(String val)
        {
            return this._credit.g(val);
        }

        public String ReadIssuer()
        {
            return this._checking.S();
        }

        public int MeasureIssuer(String val)
        {
            return this._checking.g(val);
        }

        public String ReadTerminal()
        {
            return this._savings.S();
        }

        public int MeasureTerminal(String val)
        {
            return this._savings.g(val);
        }

        public String ReadCard()
        {
            return this._ebtfoodstamp.S();
        }

        public int MeasureCard(String val)
        {
            return this._ebtfoodstamp.g(val);
        }

        public String ReadProcessing()
        {
            return this._ebtcash.S();
        }

        public int MeasureProcessing(String val)
        {
            return this._ebtcash.g(val);
        }

        public String ReadReader()
        {
            return this._transactionaccount.S();
        }

        public int MeasureReader(String val)
        {
            return this._transactionaccount.g(val);
        }

        public String ReadResponse()
        {
            return this._fsafood.S();
        }

        public int MeasureResponse(String val)
        {
            return this._fsafood.g(val);
        }

        public String ReadError()
        {
            return this._utility.S();
        }

        public int MeasureError(String val)
        {
            return this._utility.g(val);
        }

        public String ReadPin()
        {
            return this._telecommunication.S();
        }

        public int MeasurePin(String val)
        {
            return this._telecommunication.g(val);
        }

        public String ReadKey()
        {
            return this._retail.S();
        }

        public int MeasureKey(String val)
        {
            return this._retail.g(val);
        }

        public String ReadConfig()
        {
            return this._giftcardpurchase.S();
        }

        public int MeasureConfig(String val)
        {
            return this._giftcardpurchase.g(val);
        }

        public String ReadService()
        {
            return this._giftcardredemption.S();
        }

        public int MeasureService(String val)
        {
            return this._giftcardredemption.g(val);
        }

        public int MeasureLookup(String val)
        {
            return this._market.g(val);
        }

        /// <summary>
        /// The base reset runs first and the buffers are reinitialized after it; the result is 0
        /// whatever happens in between.
        /// </summary>
        public override int ResetAll()
        {
            base.ResetAll();
            this.InitBuffers();
            return 0;
        }

        /// <summary>
        /// First recreates any of the thirteen buffers that is null, each checked once but not in
        /// declaration order. Then it calls q on all of them and returns 0.
        /// </summary>
        private int InitBuffers()
        {
            bool tmpboolexp = !(_credit == null);
            if (!tmpboolexp)
            {
                this._credit = new TextBuffer();
            }

            tmpboolexp = !(this._checking == null);
            if (!tmpboolexp)
            {
                this._checking = new TextBuffer();
            }

            tmpboolexp = !(this._savings == null);
            if (!tmpboolexp)
            {
                this._savings = new TextBuffer();
            }

            tmpboolexp = !(this._ebtcash == null);
            if (!tmpboolexp)
            {
                this._ebtcash = new TextBuffer();
            }

            tmpboolexp = !(this._ebtfoodstamp == null);
            if (!tmpboolexp)
            {
                this._ebtfoodstamp = new TextBuffer();
            }

            tmpboolexp = !(this._fsafood == null);
            if (!tmpboolexp)
            {
                this._fsafood = new TextBuffer();
            }

            tmpboolexp = !(this._telecommunication == null);
            if (!tmpboolexp)
            {
                this._telecommunication = new TextBuffer();
            }

            tmpboolexp = !(this._retail == null);
            if (!tmpboolexp)
            {
                this._retail = new TextBuffer();
            }

            tmpboolexp = !(this._utility == null);
            if (!tmpboolexp)
            {
                this._utility = new TextBuffer();
            }

            tmpboolexp = !(this._giftcardpurchase == null);
            if (!tmpboolexp)
            {
                this._giftcardpurchase = new TextBuffer();
            }

            tmpboolexp = !(this._giftcardredemption == null);
            if (!tmpboolexp)
            {
                this._giftcardredemption = new TextBuffer();
            }

            tmpboolexp = !(this._transactionaccount == null);
            if (!tmpboolexp)
            {
                this._transactionaccount = new TextBuffer();
            }

            tmpboolexp = !(this._market == null);
            if (!tmpboolexp)
            {
                this._market = new TextBuffer();
            }

            // The q calls come only after the null pass, so none of them can run on a null field.
            this._credit.q();
            this._checking.q();
            this._savings.q();
            this._ebtcash.q();
            this._ebtfoodstamp.q();
            this._fsafood.q();
            this._telecommunication.q();
            this._retail.q();
            this._utility.q();
            this._giftcardpurchase.q();
            this._giftcardredemption.q();
            this._transactionaccount.q();
            this._market.q();
            return 0;
        }
    }

    internal sealed class PinpadTransaction : GatewayTransaction
    {
        /// <summary>
        /// Holds the raw value last accepted by SetIndustryType3 (0 or 1), not the value it passes
        /// to SetIndustryType.
        /// </summary>
        private int industryType;
        /// <summary>
        /// Stays null when the construction object does not implement IComponentHost3; every event
        /// forwarder below checks it, so events are then dropped.
        /// </summary>
        private IComponentHost3 _parent = null;
        public PinpadTransaction(object o, object isp) : base(o, isp)
        {
            if (o is IComponentHost3)
                this._parent = (IComponentHost3) o;
            // An EngineException thrown by the reset is swallowed so construction still reaches
            // ResetFields; other exception types propagate.
            try
            {
                this.ResetState();
            }
            catch (EngineException)
            {
            }

            this.ResetFields();
        }

        /// <summary>
        /// Maps 0 to SetIndustryType(1) and 1 to SetIndustryType(2). For example, industry 1 stores
        /// 1 and returns 0, while industry 2 throws error 593 before the assignment, so the stored
        /// value stays as it was. The return value is always 0.
        /// </summary>
        public int SetIndustryType3(int industry)
        {
            int retVal = 0;
            bool tmpboolexp = !(industry == 0);
            if (!tmpboolexp)
            {
                this.SetIndustryType(1);
            }
            else
            {
                tmpboolexp = !(industry == 1);
                if (!tmpboolexp)
                {
                    this.SetIndustryType(2);
                }
                else
                {
                    throw new EngineException(593, "Invalid industry type.");
                }
            }

            this.industryType = industry;
            return retVal;
        }

        public int GetIndustryType3()
        {
            return this.industryType;
        }

        /// <summary>
        /// Runs the base reset, then puts the industry back to 0, which is passed on as
        /// SetIndustryType(1).
        /// </summary>
        public override int ResetState()
        {
            base.ResetState();
            this.SetIndustryType3(0);
            return 0;
        }

        /// <summary>
        /// Every group writer adds to one shared buffer in this fixed sequence, and the whole
        /// buffer is then wrapped by WriteGmfEnvelope into ib.
        /// </summary>
        public override int WriteRequestBody(RecordWriter2 ib)
        {
            TextBuffer mG = new TextBuffer();
            this.AddCommonGroup(mG);
            this.AddBillPayGroup(mG);
            this.AddAltMerchantGroup(mG);
            this.AddCardGroup(mG);
            this.AddReservedGroup(mG);
            this.AddAdditionalAmountGroup(mG);
            this.AddEmvGroup(mG);
            this.AddSecurityGroup(mG);
            // The card-brand, purchase-card and customer-info groups are added only when
            // CompareText reports the payment type equal to "Credit"; other payment types skip
            // them all.
            if (this.CompareText(this.GetPaymentType(), "Credit") == 0)
            {
                this.AddVisaGroup(mG);
                this.AddMasterCardGroup(mG);
                this.AddDiscoverGroup(mG);
                this.AddAmexGroup(mG);
                this.AddPurchaseCardGroup(mG);
                this.AddCustomerInfoGroup(mG);
            }

            // The original-auth group is added for every payment type, after the conditional
            // groups.
            this.AddOriginalAuthGroup(mG);
            this.WriteGmfEnvelope(mG, ib);
            return 0;
        }

        /// <summary>
        /// Does nothing unless HasEmvData is true; with EMV data it may fill a PIN group and then
        /// hands the result to AppendGroup.
        /// </summary>
        protected internal override void AddReservedGroup(TextBuffer firstTransaction)
        {
            TextBuffer lG;
            bool tmpboolexp = !(this.HasEmvData());
            if (!tmpboolexp)
            {
                lG = new TextBuffer();
                // Only transaction codes 1, 3, 5 and 6 get PIN fields; with code 2, for instance,
                // lG receives nothing.
                tmpboolexp = !(this.TransactionCode == 1 || this.TransactionCode == 3 || this.TransactionCode == 5 || this.TransactionCode == 6);
                if (!tmpboolexp)
                {
                    lG.f("<PINGrp>");
                    // PINData is taken from the customer reference and KeySerialNumData from the
                    // debit KSN, the same two values ReadSetting exposes as EMVOnlinePIN and
                    // EMVOnlineKSN.
                    FieldWriter.p(lG, "PINData", this.GetCustomerReference());
                    FieldWriter.p(lG, "KeySerialNumData", this.GetDebitKsn());
                    lG.f("</PINGrp>");
                }

                // Called whenever EMV data is present, even when the transaction code skipped the
                // PIN fields and lG received no writes.
                this.AppendGroup(firstTransaction, lG, "<PINGrp>");
            }
        }

        /// <summary>
        /// For EMVOnlinePIN, when mr.y() is true it returns the customer reference; otherwise it
        /// passes mr.c() to ReadTransactionField and returns an empty string.
        /// </summary>
        protected internal override string ReadSetting(FieldReader mr)
        {
            bool hH;
            hH = !mr.c("EMVOnlinePIN");
            if (!hH)
            {
                hH = !mr.y();
                if (!hH)
                    return this.GetCustomerReference();
                else
                {
                    this.ReadTransactionField(mr.c());
                }

                return "";
            }
            else
            {
                // For EMVOnlineKSN, when mr.y() is true it returns the debit KSN; otherwise it
                // stores mr.c() through SetDebitKsn and returns an empty string. Any other setting
                // goes to the base class.
                hH = !mr.c("EMVOnlineKSN");
                if (!hH)
                {
                    hH = !mr.y();
                    if (!hH)
                        return this.GetDebitKsn();
                    else
                    {
                        this.SetDebitKsn(mr.c());
                    }

                    return "";
                }
                else
                    return base.ReadSetting(mr);
            }
        }

        /// <summary>
        /// Adds no checks of its own; the result is whatever the base validation returns.
        /// </summary>
        public override int ValidateRequiredFields()
        {
            return base.ValidateRequiredFields();
        }

        /// <summary>
        /// This and the other forwarders below pass their arguments unchanged to the matching Fire
        /// method on the host, and do nothing when no host was captured.
        /// </summary>
        public override void LogMessage(string message)
        {
            if (this._parent != null)
                this._parent.FireStatus(message);
        }

        public override void OnError(int errorCode, string description)
        {
            if (this._parent != null)
                this._parent.FireError(errorCode, description);
        }

        public override void OnConnected(int statusCode, string description)
        {
            if (this._parent != null)
                this._parent.FireConnected(statusCode, description);
        }

        public override void OnDisconnected(int statusCode, string description)
        {
            if (this._parent != null)
                this._parent.FireDisconnected(statusCode, description);
        }

        public override void OnResponseBytes(byte[] dataBytes)
        {
            if (this._parent != null)
                this._parent.FireDataPacketIn(dataBytes);
        }

        public override void OnRequestBytes(byte[] dataBytes)
        {
            if (this._parent != null)
                this._parent.FireDataPacketOut(dataBytes);
        }
    }
}

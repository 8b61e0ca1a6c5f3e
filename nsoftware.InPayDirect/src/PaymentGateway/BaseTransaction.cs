/*
 * Keeps the debit and EBT request fields of a card transaction, each in its own TextBuffer, behind
 * setters that check the value before storing it and getters that return each buffer's S(). The
 * card object inherited from TransactionBase2 is shared by every step here. ResetState replaces
 * that card through the base call and then configures the new one. ValidateRequiredFields and
 * ParseTrack2 read the card's track text, and ParseTrack2 writes the account number, track and
 * expiration back into it. Reset stamps the local date and time buffers.
 */
namespace PaymentGateway
{
    using System;

    internal class BaseTransaction : TransactionBase2
    {
        /// <summary>
        /// The first five buffers hold request values written by the Set methods below; the other
        /// five are cleared by ResetState, and localDate and localTime are filled by Reset.
        /// </summary>
        protected internal TextBuffer cashBack = new TextBuffer();
        protected internal TextBuffer debitKsn = new TextBuffer();
        protected internal TextBuffer encryptedPin = new TextBuffer();
        protected internal TextBuffer transactionAmount = new TextBuffer();
        protected internal TextBuffer receiptNumber = new TextBuffer();
        protected internal TextBuffer authorizationCode = new TextBuffer();
        protected internal TextBuffer responseText = new TextBuffer();
        protected internal TextBuffer traceNumber = new TextBuffer();
        protected internal TextBuffer localDate = new TextBuffer();
        protected internal TextBuffer localTime = new TextBuffer();

        public BaseTransaction(object owner, object state) : base(owner, state)
        {
        }

        /// <summary>
        /// Null, or a value whose D count is zero, stores an empty string instead of throwing, so
        /// cash back can be cleared. A D count above 5, or a value failing IsValidAccountNumber,
        /// throws 0x251 and leaves the old value in place.
        /// </summary>
        public int SetCashBack(string value)
        {
            if ((value == null) || (((IEngineAccess) this).D(value) == 0))
            {
                return this.cashBack.g("");
            }
            if (((IEngineAccess) this).D(value) > 5)
            {
                throw new EngineException(0x251, "CashBack cannot exceed 5 digits in length.");
            }
            if (!this.IsValidAccountNumber(value))
            {
                throw new EngineException(0x251, "CashBack must be numeric. Amounts are specified with an implied decimal.");
            }
            return this.cashBack.g(value);
        }

        /// <summary>
        /// Empty input is handled as in SetCashBack; the only other check is a D count above 20,
        /// and unlike cash back there is no numeric test.
        /// </summary>
        public int SetDebitKsn(string value)
        {
            if ((value == null) || (((IEngineAccess) this).D(value) == 0))
            {
                return this.debitKsn.g("");
            }
            if (((IEngineAccess) this).D(value) > 20)
            {
                throw new EngineException(0x251, "DebitKSN must be less than 20 characters in length.");
            }
            return this.debitKsn.g(value);
        }

        /// <summary>
        /// Empty input clears the PIN block; any other value must have a D count of exactly 0x10
        /// (16), and its characters are not checked.
        /// </summary>
        public int SetEncryptedPin(string value)
        {
            if ((value == null) || (((IEngineAccess) this).D(value) == 0))
            {
                return this.encryptedPin.g("");
            }
            if (((IEngineAccess) this).D(value) != 0x10)
            {
                throw new EngineException(0x251, "EncryptedPIN must be exactly 16 characters in length.");
            }
            return this.encryptedPin.g(value);
        }

        /// <summary>
        /// Stores into transactionAmount, the buffer that SendRequest returns. A value with a zero
        /// D count, or one passing IsValidAccountNumber, is stored as given; anything else throws
        /// 0x251.
        /// </summary>
        public int SetVoucherNumber(string value)
        {
            if ((((IEngineAccess) this).D(value) == 0) || this.IsValidAccountNumber(value))
            {
                return this.transactionAmount.g(value);
            }
            throw new EngineException(0x251, "TransactionAmount must be formatted as a positive integer with an implied decimal point.");
        }

        /// <summary>
        /// Follows SetCashBack with a limit of 6; the stored value is what GetVoucherAuthCode
        /// returns.
        /// </summary>
        public int SetReceiptNumber(string value)
        {
            if ((value == null) || (((IEngineAccess) this).D(value) == 0))
            {
                return this.receiptNumber.g("");
            }
            if (((IEngineAccess) this).D(value) > 6)
            {
                throw new EngineException(0x251, "ReceiptNumber may be a maximum of 6 digits in length.");
            }
            if (!this.IsValidAccountNumber(value))
            {
                throw new EngineException(0x251, "ReceiptNumber must be numeric.");
            }
            return this.receiptNumber.g(value);
        }

        public string SendRequest()
        {
            return this.transactionAmount.S();
        }

        public string GetCashBack()
        {
            return this.cashBack.S();
        }

        /// <summary>
        /// Returns the stored KSN. Because it takes no parameters, it hides the int-returning
        /// TransactionBase2.Reverse for callers holding a BaseTransaction reference.
        /// </summary>
        public string Reverse()
        {
            return this.debitKsn.S();
        }

        public string GetEncryptedPin()
        {
            return this.encryptedPin.S();
        }

        public string GetVoucherAuthCode()
        {
            return this.receiptNumber.S();
        }

        /// <summary>
        /// base.ResetState runs first because TransactionBase2's version replaces card with a new
        /// CardData2. Entry data source 1 is therefore set on that new card, and industry type 1 is
        /// applied after the base reset rather than before it.
        /// </summary>
        public override int ResetState()
        {
            base.ResetState();
            this.card.SetEntryDataSource(1);
            this.SetIndustryType(1);
            this.cashBack.q();
            this.debitKsn.q();
            this.encryptedPin.q();
            this.authorizationCode.q();
            this.responseText.q();
            this.traceNumber.q();
            this.localDate.q();
            this.localTime.q();
            return 0;
        }

        /// <summary>
        /// Returns 0 without doing anything; a derived class can override it.
        /// </summary>
        public virtual int PrepareDebitData()
        {
            return 0;
        }

        /// <summary>
        /// The Track1 check runs before the base checks, so a card with Track1 data is rejected
        /// with 0x251 whatever the other fields hold.
        /// </summary>
        public override int ValidateRequiredFields()
        {
            if (this.card.HasTrack1Data())
            {
                throw new EngineException(0x251, "Track1 magnetic stripe data is not allowed for debit or EBT transactions. Use Track2 data instead.");
            }
            return base.ValidateRequiredFields();
        }

        /// <summary>
        /// A single DateTime.Now read in local time, not UTC, feeds both buffers so the date and
        /// time agree; at 14:05:09 the time buffer gets "140509".
        /// </summary>
        protected internal int Reset()
        {
            DateTime now = DateTime.Now;
            string date = now.ToString("yyMMdd");
            string time = now.ToString("HHmmss");
            this.localDate.v(date, 6);
            this.localTime.v(time, 6);
            return 0;
        }

        /// <summary>
        /// Reads the track text from card.Track1() and rejects text that looks like Track 1 (a
        /// leading '%' or any '^'). It then takes the account number before '=' and the
        /// two-character year and month that follow it.
        /// </summary>
        protected internal int ParseTrack2()
        {
            int result = 0;
            if (this.card == null)
            {
                throw new EngineException(0x251, "Card cannot be null.");
            }
            TextBuffer track = new TextBuffer();
            // Read here and written back after card.ParseTrack, so the entry data source set
            // before parsing is the one left on the card.
            int entryType = this.card.EntryDataSource();
            track.g(this.card.Track1());
            track.t();
            // Empty text throws 0x251, while the length limit and both Track 1 checks throw 0x1f5.
            if (track.v() == 0)
            {
                throw new EngineException(0x251, "Card magnetic stripe is empty.");
            }
            if (track.v() > 40)
            {
                throw new EngineException(0x1f5, "Track 2 data cannot exceed 40 characters in length.");
            }
            if (track.tm(0) == '%')
            {
                throw new EngineException(0x1f5, "The Card magnetic stripe appears to contain Track 1 data. Only track 2 data is supported for debit and EBT transactions.");
            }
            if (track.b('^') != -1)
            {
                throw new EngineException(0x1f5, "The Card magnetic stripe appears to contain Track 1 data. Only track 2 data is supported for debit and EBT transactions.");
            }
            // The ';' and '?' handling runs before the '=' search, so separator is an index into
            // the text left after these two steps.
            if (track.tm(0) == ';')
            {
                track.tU(1);
            }
            if (track.b('?') != -1)
            {
                track.ta(track.b('?'));
            }
            TextBuffer number = new TextBuffer();
            TextBuffer month = new TextBuffer();
            TextBuffer year = new TextBuffer();
            // Example: with '=' at index 16, number takes the 16 characters before it, year starts
            // at 17 and month at 19, two characters each. The separator + 4 comparison throws
            // 0x1f5 when the text does not reach that far.
            int separator = track.b('=');
            if (separator == -1)
            {
                throw new EngineException(0x251, "Magnetic stripe format is invalid. Delimiter is missing.");
            }
            if (track.v() < (separator + 4))
            {
                throw new EngineException(0x1f5, "Magnetic stripe format is invalid. Expiration date is missing.");
            }
            number.v(track.S(), separator);
            year.v(track.tV(separator + 1), 2);
            month.v(track.tV(separator + 3), 2);
            // The account number and track are stored before the expiration, so they stay on the
            // card even when the expiration values are refused.
            this.card.SetAccountNumber(number.S());
            this.card.ParseTrack(track.S());
            this.card.SetEntryDataSource(entryType);
            // An EngineException from either expiration setter is swallowed, so a bad date does
            // not fail the parse and the method still returns 0. If the year setter fails, the
            // month setter is skipped.
            try
            {
                this.card.SetExpirationYear(year.h());
                this.card.SetExpirationMonth(month.h());
            }
            catch (EngineException)
            {
            }
            return result;
        }

        /// <summary>
        /// year is DateTime.Now.Year % 100. Nothing is added unless target.v() equals 4 after value
        /// is taken. For years under 10 a '0' goes in before the year, so 7 adds '0' and then 7.
        /// The method always returns 0.
        /// </summary>
        protected internal int AppendCurrentYear(string value, TextBuffer target)
        {
            int year = DateTime.Now.Year % 100;
            target.g(value);
            if (target.v() == 4)
            {
                if (year < 10)
                {
                    target.D('0');
                }
                target.y(year);
            }
            return 0;
        }
    }
}

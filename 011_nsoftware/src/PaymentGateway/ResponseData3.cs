using PaymentGateway;
namespace PaymentGateway {
    /// <summary>
    /// One response record of thirteen TextBuffer values plus a version number and an enabled flag.
    /// The constructor resets it before any caller can use it.
    /// </summary>
    internal class ResponseData3 : System.ICloneable {
        public object Clone() {
            // MemberwiseClone copies field by field. The copy gets its own version and enabled,
            // but it shares the same thirteen TextBuffer objects, so a value written through
            // either record shows in both.
            return this.MemberwiseClone();
        }
        private int version;
        private bool enabled;
        /// <summary>
        /// Field initializers run before the constructor body, so every buffer exists by the time
        /// ResetAll calls q on it.
        /// </summary>
        private TextBuffer firstValue = new TextBuffer();
        private TextBuffer secondValue = new TextBuffer();
        private TextBuffer thirdValue = new TextBuffer();
        private TextBuffer fourthValue = new TextBuffer();
        private TextBuffer fifthValue = new TextBuffer();
        private TextBuffer sixthValue = new TextBuffer();
        private TextBuffer seventhValue = new TextBuffer();
        private TextBuffer eighthValue = new TextBuffer();
        private TextBuffer ninthValue = new TextBuffer();
        private TextBuffer tenthValue = new TextBuffer();
        private TextBuffer eleventhValue = new TextBuffer();
        private TextBuffer twelfthValue = new TextBuffer();
        private TextBuffer thirteenthValue = new TextBuffer();
        public ResponseData3() {
            // ResetAll is virtual, so an override in a subclass runs here before that subclass's
            // constructor body has run.
            this.ResetAll();
        }
        public string GetFirstValue() {
            return this.firstValue.S();
        }
        public string GetSecondValue() {
            return this.secondValue.S();
        }
        public string GetThirdValue() {
            return this.thirdValue.S();
        }
        public bool IsEnabled() {
            return this.enabled;
        }
        public int GetVersion() {
            return this.version;
        }
        public string GetFourthValue() {
            return this.fourthValue.S();
        }
        public string GetFifthValue() {
            return this.fifthValue.S();
        }
        public string GetSixthValue() {
            return this.sixthValue.S();
        }
        public string GetSeventhValue() {
            return this.seventhValue.S();
        }
        public string GetEighthValue() {
            return this.eighthValue.S();
        }
        public string GetNinthValue() {
            return this.ninthValue.S();
        }
        public string GetTenthValue() {
            return this.tenthValue.S();
        }
        public string GetEleventhValue() {
            return this.eleventhValue.S();
        }
        public string GetThirteenthValue() {
            return this.thirteenthValue.S();
        }
        protected internal int LookupFirst(System.String value) {
            return this.firstValue.g(value);
        }
        protected internal int LookupSecond(System.String value) {
            return this.secondValue.g(value);
        }
        protected internal int LookupThird(System.String value) {
            return this.thirdValue.g(value);
        }
        /// <summary>
        /// Always returns 0, as SetVersion and ResetAll do.
        /// </summary>
        protected internal int SetEnabled(System.Boolean value) {
            enabled = value;
            return 0;
        }
        protected internal int SetVersion(System.Int32 value) {
            version = value;
            return 0;
        }
        protected internal int LookupFourth(System.String value) {
            return this.fourthValue.g(value);
        }
        protected internal int LookupFifth(System.String value) {
            return this.fifthValue.g(value);
        }
        protected internal int LookupSixth(System.String value) {
            return this.sixthValue.g(value);
        }
        protected internal int LookupSeventh(System.String value) {
            return this.seventhValue.g(value);
        }
        protected internal int LookupEighth(System.String value) {
            return this.eighthValue.g(value);
        }
        protected internal int LookupNinth(System.String value) {
            return this.ninthValue.g(value);
        }
        protected internal int LookupTenth(System.String value) {
            return this.tenthValue.g(value);
        }
        protected internal int LookupEleventh(System.String value) {
            return this.eleventhValue.g(value);
        }
        protected internal int LookupTwelfth(System.String value) {
            return this.twelfthValue.g(value);
        }
        protected internal int LookupThirteenth(System.String value) {
            return this.thirteenthValue.g(value);
        }
        /// <summary>
        /// Passes the result of v straight back. In this class only the first, eighth and ninth
        /// values can be set with a length.
        /// </summary>
        protected internal int SetFirstValue(System.String value,
                                 System.Int32 length) {
            return this.firstValue.v(value, length);
        }
        protected internal int SetEighthValue(System.String value,
                                 System.Int32 length) {
            return this.eighthValue.v(value, length);
        }
        protected internal int SetNinthValue(System.String value,
                                 System.Int32 length) {
            return this.ninthValue.v(value, length);
        }
        /// <summary>
        /// Clears every buffer and puts version and enabled back to 0 and false, the same values an
        /// unset field holds.
        /// </summary>
        public virtual int ResetAll() {
            this.firstValue.q();
            this.secondValue.q();
            this.thirdValue.q();
            this.fourthValue.q();
            this.fifthValue.q();
            this.sixthValue.q();
            this.seventhValue.q();
            this.eighthValue.q();
            this.ninthValue.q();
            this.tenthValue.q();
            this.eleventhValue.q();
            this.twelfthValue.q();
            this.thirteenthValue.q();
            version = 0;
            enabled = false;
            return 0;
        }
    }
}

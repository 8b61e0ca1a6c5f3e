namespace PaymentGateway
{
    using System;

    internal class BatchSummaryData : ICloneable
    {
        private TextBuffer name = new TextBuffer();
        private TextBuffer value = new TextBuffer();
        private int firstCount;
        private int secondCount;

        public BatchSummaryData()
        {
            // Both buffers already exist from the field initializers, so Reset can clear them
            // here.
            this.Reset();
        }

        public object Clone()
        {
            // MemberwiseClone copies the two TextBuffer references, so a clone shares its name and
            // value buffers with this object, and changes through either show in both. The two
            // counts are copied by value.
            return this.MemberwiseClone();
        }

        public string GetValue()
        {
            return this.value.S();
        }

        public int SetSecondCount(int count)
        {
            this.secondCount = count;
            return 0;
        }

        public string GetName()
        {
            return this.name.S();
        }

        /// <summary>
        /// Always returns 0.
        /// </summary>
        public int Reset()
        {
            this.name.q();
            this.value.q();
            this.firstCount = 0;
            this.secondCount = 0;
            return 0;
        }

        public int CountName(string text)
        {
            return this.name.g(text);
        }

        public int GetFirstCount()
        {
            return this.firstCount;
        }

        public int CountValue(string text)
        {
            return this.value.g(text);
        }

        public int GetSecondCount()
        {
            return this.secondCount;
        }

        public int SetFirstCount(int count)
        {
            this.firstCount = count;
            return 0;
        }
    }
}

namespace PaymentGateway
{
    /// <summary>
    /// Six text details plus a lock flag. Clone uses MemberwiseClone, so it is shallow: any
    /// reference-type field is shared by the original and the copy.
    /// </summary>
    internal class KeyDetailsCore :
    System.ICloneable
    {
        private bool isLocked;
        public object Clone()
        {
            return MemberwiseClone();
        }
        private TextBuffer remark = new TextBuffer();
        private TextBuffer header = new TextBuffer();
        private TextBuffer footer = new TextBuffer();
        private TextBuffer tag = new TextBuffer();
        private TextBuffer prefix = new TextBuffer();
        private TextBuffer suffix = new TextBuffer();
        /// <summary>
        /// Running Reset here means a new instance starts unlocked.
        /// </summary>
        public KeyDetailsCore()
        {
            Reset();
        }
        /// <summary>
        /// Returns every field to its starting state. isLocked goes back to false, so a reset also
        /// unlocks the details.
        /// </summary>
        public void Reset()
        {
            remark.q();
            header.q();
            tag.q();
            prefix.q();
            footer.q();
            suffix.q();
            isLocked = false;
        }
        public string GetRemark()
        {
            return remark.S();
        }
        public void SetRemark(string value)
        {
            remark.g(value);
        }
        public string GetHeader()
        {
            return header.S();
        }
        public void SetHeader(string value)
        {
            header.g(value);
        }
        public string GetSuffix()
        {
            return suffix.S();
        }
        public void SetSuffix(string value)
        {
            suffix.g(value);
        }
        public string GetTag()
        {
            return tag.S();
        }
        public void SetTag(string value)
        {
            tag.g(value);
        }
        public bool GetIsLocked()
        {
            return isLocked;
        }
        public void SetIsLocked(bool value)
        {
            isLocked = value;
        }
        public string GetFooter()
        {
            return footer.S();
        }
        public void SetFooter(string value)
        {
            footer.g(value);
        }
        public string GetPrefix()
        {
            return prefix.S();
        }
        public void SetPrefix(string value)
        {
            prefix.g(value);
        }
    }
}

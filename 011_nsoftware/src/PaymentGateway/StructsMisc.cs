using System;
namespace PaymentGateway {
    /// <summary>
    /// Response fields kept as strings and set through the protected internal setters. Clone gives
    /// a field-by-field copy, so setting a field on the copy leaves the source unchanged.
    /// </summary>
    internal class ChargeResponseData : ICloneable {
        private string title;
        private string code;
        private string author;
        private string summary;
        private string notes;
        private string owner;
        private string category;
        private string region;
        private string language;
        private string format;
        private string version;
        private string created;
        private string label;
        private string source;
        private string tag;
        private string hint;
        private string remark;
        private string extra;
        private string path;
        private string url;

        public ChargeResponseData() {}

        public virtual object Clone() {
            return this.MemberwiseClone();
        }

        public string GetTitle() {
            return this.title;
        }

        public string GetAuthor() {
            return this.author;
        }

        public string GetSummary() {
            return this.summary;
        }

        public string GetNotes() {
            return this.notes;
        }

        public string GetOwner() {
            return this.owner;
        }

        public string GetCategory() {
            return this.category;
        }

        public string GetRegion() {
            return this.region;
        }

        public string GetLanguage() {
            return this.language;
        }

        public string GetFormat() {
            return this.format;
        }

        public string GetVersion() {
            return this.version;
        }

        public string GetCreated() {
            return this.created;
        }

        public string GetLabel() {
            return this.label;
        }

        public string GetSource() {
            return this.source;
        }

        public string GetUrl() {
            return this.url;
        }

        public string GetPath() {
            return this.path;
        }

        public string GetCode() {
            return this.code;
        }

        protected internal void SetTitle(string d) {
            this.title = d;
        }

        protected internal void SetAuthor(string d) {
            this.author = d;
        }

        protected internal void SetSummary(string d) {
            this.summary = d;
        }

        protected internal void SetNotes(string d) {
            this.notes = d;
        }

        protected internal void SetOwner(string d) {
            this.owner = d;
        }

        protected internal void SetCategory(string d) {
            this.category = d;
        }

        protected internal void SetRegion(string d) {
            this.region = d;
        }

        protected internal void SetLanguage(string d) {
            this.language = d;
        }

        protected internal void SetFormat(string d) {
            this.format = d;
        }

        protected internal void SetVersion(string d) {
            this.version = d;
        }

        protected internal void SetCreated(string d) {
            this.created = d;
        }

        protected internal void SetLabel(string d) {
            this.label = d;
        }

        protected internal void SetSource(string d) {
            this.source = d;
        }

        protected internal void SetCode(string d) {
            this.code = d;
        }

        protected internal void SetTag(string d) {
            this.tag = d;
        }

        protected internal void SetHint(string d) {
            this.hint = d;
        }

        protected internal void SetRemark(string d) {
            this.remark = d;
        }

        protected internal void SetExtra(string d) {
            this.extra = d;
        }

        protected internal void SetPath(string d) {
            this.path = d;
        }

        protected internal void SetUrl(string d) {
            this.url = d;
        }

        /// <summary>
        /// Always returns null here. Callers must handle null unless a derived type overrides this.
        /// </summary>
        public virtual string GetDisplayName() {
            return ((string)null);
        }
    }

    /// <summary>
    /// Declares its own notes, source, version and created fields and getters that hide the base
    /// ones. Which value a caller sees depends on the static type of the reference: a
    /// ChargeResponseData reference reads the base fields.
    /// </summary>
    internal sealed class BenefitResponseRecord : ChargeResponseData {
        private string notes;
        private string priority;
        private string source;
        private string version;
        private string created;
        private string threshold;

        public BenefitResponseRecord() {}

        public override object Clone() {
            return this.MemberwiseClone();
        }

        public string GetNotes() {
            return this.notes;
        }

        public string GetPriority() {
            return this.priority;
        }

        public string GetSource() {
            return this.source;
        }

        public string GetVersion() {
            return this.version;
        }

        public string GetCreated() {
            return this.created;
        }

        public string GetThreshold() {
            return this.threshold;
        }

        /// <summary>
        /// Reads the base created field (base.GetCreated), not the region field or this record's
        /// own created field. Through a base reference, GetRegion returns the base region instead.
        /// </summary>
        public string GetRegion() {
            return base.GetCreated();
        }

        /// <summary>
        /// Writes this record's notes field, not the base title. Through a base reference, SetTitle
        /// sets title. A value set here comes back from GetNotes on this type only.
        /// </summary>
        protected internal void SetTitle(string d) {
            this.notes = d;
        }

        protected internal void SetPriority(string d) {
            this.priority = d;
        }

        protected internal void SetWeight(string d) {
            this.source = d;
        }

        protected internal void SetBatch(string d) {
            this.version = d;
        }

        /// <summary>
        /// Stores into this record's created field, which GetCreated on this type returns.
        /// GetRegion on this type does not return it.
        /// </summary>
        protected internal void SetRegion(string d) {
            this.created = d;
        }

        protected internal void SetThreshold(string d) {
            this.threshold = d;
        }
    }

    /// <summary>
    /// Its GetLabel, GetNotes and GetRegion hide the base getters and read this record's fields.
    /// Through a base reference the base values come back instead.
    /// </summary>
    internal sealed class CanadianResponseRecord : ChargeResponseData {
        private bool active;
        private string kind;
        private string notes;
        private string detail;
        private string mode;
        private string scope;

        public CanadianResponseRecord() {}

        public override object Clone() {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Returns the flag set by SetActive as a bool. Through a base reference, GetLabel returns
        /// the base label string instead.
        /// </summary>
        public bool GetLabel() {
            return this.active;
        }

        public string GetKind() {
            return this.kind;
        }

        public string GetNotes() {
            return this.notes;
        }

        public string GetDetail() {
            return this.detail;
        }

        /// <summary>
        /// Returns the value stored by SetMode.
        /// </summary>
        public string GetRegion() {
            return this.mode;
        }

        public string GetScope() {
            return this.scope;
        }

        protected internal void SetActive(bool d) {
            this.active = d;
        }

        protected internal void SetKind(string d) {
            this.kind = d;
        }

        /// <summary>
        /// Fills the field that GetNotes on this type returns.
        /// </summary>
        protected internal void SetCaption(string d) {
            this.notes = d;
        }

        protected internal void SetDetail(string d) {
            this.detail = d;
        }

        protected internal void SetMode(string d) {
            this.mode = d;
        }

        protected internal void SetScope(string d) {
            this.scope = d;
        }
    }
}

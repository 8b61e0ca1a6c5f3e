using System;
using System.Collections.Generic;

namespace RENSATIX.Xrms.Common.Models.Licensing
{
    /// <summary>
    /// What the licence grants and when it must be validated again; the licensing API hands it to
    /// the program inside an encrypted key.
    /// </summary>
    public partial class MachineLicenseModel
    {
        public bool Active { get; set; }
        public bool IsTrial { get; set; }
        public DateTime? ExpiresOn { get; set; }
        public bool RequiresValidation { get; set; }
        public Guid? SubscriptionId { get; set; }
        public string SubscriptionNumber { get; set; }
        public string SubscriptionStatus { get; set; }
        public List<MachineLicenseFeatureModel> Features { get; set; } = new List<MachineLicenseFeatureModel>();
        public string ComputerName { get; set; }
        public Guid ProductId { get; set; }
        public Guid ProductVariantId { get; set; }
        public string ActivationVersion { get; set; }
        public string ValidationVersion { get; set; }
        public DateTime? ActivatedOn { get; set; }
        public DateTime? ValidatedOn { get; set; }
        public DateTime? NextValidation { get; set; }
    }

    /// <summary>A licensed feature and its value (for example the number of additional studios).</summary>
    public class MachineLicenseFeatureModel
    {
        public Guid FeatureId { get; set; }
        public string Value { get; set; }
    }
}

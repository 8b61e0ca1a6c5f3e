using System.ComponentModel;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

namespace ZalnoRo.ExpressApp.Module.HelperEntities
{
    /// <summary>
    /// Non-persistent form of the Print Customer Labels action: the label report and how many
    /// label slots at the top of the sheet stay blank.
    /// </summary>
    [DomainComponent]
    public class CustomerLabelPrinter
    {
        [ModelDefault("Caption", "Labels to skip")]
        public int SkipCount { get; set; }

        /// <summary>
        /// Offers only reports on LocationCustomer whose display name contains 'Label'.
        /// </summary>
        [DataSourceCriteria("DataTypeName = 'ZalnoRo.ExpressApp.Module.Entities.LocationCustomer' And Contains(DisplayName,'Label')")]
        [ModelDefault("Caption", "Label Report")]
        [RuleRequiredField(TargetContextIDs = "PrintCustomerLabels")]
        public ReportDataV2 ReportData { get; set; }
    }
}

/*
 * Named style linked many-to-many with Service records. Two hidden aggregates over those services
 * are included in search: how many services use the style, and the sum of their subtotals. The
 * date-range criterion attribute selects styles through services whose StartOn lies between two
 * parameters.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Filtering;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.Linq;
using ZalnoRo.ExpressApp.Module.Attributes;

namespace ZalnoRo.ExpressApp.Module.Entities {
    [ImageName("BO_Skull")]
    [DateRangeCriteria("Services[[StartOn] Between(?, ?)]")]
    [NavigationItem(true)]
    [VisibleInReports(true)]
    [VisibleInDashboards(true)]

    public class Style : BaseObject {

        public Style(Session session) : base(session) {
        }

        private string fName;
        [RuleUniqueValue(DefaultContexts.Save)]
        [RuleRequiredField(DefaultContexts.Save)]
        [Size(SizeAttribute.DefaultStringMappingFieldSize)]
        [ToolTip("The name of this style.", "Name")]
        public string Name {
            get { return fName; }
            set { SetPropertyValue(nameof(Name), ref fName, value); }
        }

        /// <summary>
        /// The intermediate table takes the association name; the Service side must use the same
        /// name for XPO to pair the two many-to-many ends.
        /// </summary>
        [Association("ServiceStyle", UseAssociationNameAsIntermediateTableName = true)]
        public XPCollection<Service> Services {
            get { return GetCollection<Service>(nameof(Services)); }
        }

        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [SearchMemberOptions(SearchMemberMode.Include)]
        [PersistentAlias("Services.Count()")]
        public int ServicesCount {
            get { return Services.Count; }
        }

        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [SearchMemberOptions(SearchMemberMode.Include)]
        [PersistentAlias("Services[].Sum(Subtotal)")]
        public decimal ServicesAmount {
            // Evaluates the alias for this object, summing Subtotal over all linked services; if
            // the evaluation yields null, Convert.ToDecimal returns 0.
            get { return Convert.ToDecimal(EvaluateAlias(nameof(ServicesAmount))); }
        }

        public override void AfterConstruction() {
            base.AfterConstruction();
        }
    }
}

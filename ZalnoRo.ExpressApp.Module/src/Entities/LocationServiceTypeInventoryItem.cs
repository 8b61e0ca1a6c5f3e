/*
 * Joins a LocationServiceType to a LocationInventoryItem as an XPO persistent object, and both
 * references must be set before save. Each end lists this row in an aggregated collection, so
 * deleting either the service type or the inventory item deletes the link. A new row uses one unit
 * per service. The remaining fields say whether the item is billed on the customer's invoice, and
 * if so at what price, whether it is taxed, and what employee commission applies.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// An inventory item used in a service type at a studio: how much the service uses, and
    /// whether it goes on the customer's invoice, at what price and commission.
    /// </summary>
    public class LocationServiceTypeInventoryItem : BaseObject
    {
        public LocationServiceTypeInventoryItem(Session session) : base(session) { }

        /// <summary>
        /// Only new rows get the quantity of 1. Loaded rows keep their stored quantity.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            QuantityUsedInService = 1;
        }

        LocationServiceType fLocationServiceType;
        [Association("LocationServiceTypeLocationServiceTypeInventoryItem")]
        [RuleRequiredField(DefaultContexts.Save)]
        public LocationServiceType LocationServiceType
        {
            get => fLocationServiceType;
            set => SetPropertyValue(nameof(LocationServiceType), ref fLocationServiceType, value);
        }

        LocationInventoryItem fLocationInventoryItem;
        [Association("LocationInventoryItemLocationServiceTypeInventoryItem")]
        [RuleRequiredField(DefaultContexts.Save)]
        public LocationInventoryItem LocationInventoryItem
        {
            get => fLocationInventoryItem;
            set => SetPropertyValue(nameof(LocationInventoryItem), ref fLocationInventoryItem, value);
        }

        /// <summary>
        /// The quantity is a double, so fractional amounts such as 0.5 of a unit can be stored.
        /// </summary>
        double fQuantityUsedInService;
        public double QuantityUsedInService
        {
            get => fQuantityUsedInService;
            set => SetPropertyValue(nameof(QuantityUsedInService), ref fQuantityUsedInService, value);
        }

        bool fUseServiceQuantity;
        public bool UseServiceQuantity
        {
            get => fUseServiceQuantity;
            set => SetPropertyValue(nameof(UseServiceQuantity), ref fUseServiceQuantity, value);
        }

        bool fInvoiceToCustomer;
        /// <summary>
        /// InvoiceToCustomer and UseServicePrice post immediately, so the view can refresh
        /// ServicePrice and the commission fields as soon as either flag changes.
        /// </summary>
        [ImmediatePostData]
        public bool InvoiceToCustomer
        {
            get => fInvoiceToCustomer;
            set => SetPropertyValue(nameof(InvoiceToCustomer), ref fInvoiceToCustomer, value);
        }

        bool fUseServicePrice;
        [ImmediatePostData]
        public bool UseServicePrice
        {
            get => fUseServicePrice;
            set => SetPropertyValue(nameof(UseServicePrice), ref fUseServicePrice, value);
        }

        decimal fServicePrice;
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal ServicePrice
        {
            get => fServicePrice;
            set => SetPropertyValue(nameof(ServicePrice), ref fServicePrice, value);
        }

        /// <summary>
        /// NonTaxable defaults to false, so an invoiced item is taxable unless this is set.
        /// </summary>
        bool fNonTaxable;
        public bool NonTaxable
        {
            get => fNonTaxable;
            set => SetPropertyValue(nameof(NonTaxable), ref fNonTaxable, value);
        }

        /// <summary>
        /// The commission type reuses MerchandiseCommissionType, the same enum as
        /// LocationInventoryItem.CommissionType.
        /// </summary>
        MerchandiseCommissionType fEmployeeCommissionType;
        [ImmediatePostData]
        public MerchandiseCommissionType EmployeeCommissionType
        {
            get => fEmployeeCommissionType;
            set => SetPropertyValue(nameof(EmployeeCommissionType), ref fEmployeeCommissionType, value);
        }

        decimal fEmployeeCommissionDollar;
        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal EmployeeCommissionDollar
        {
            get => fEmployeeCommissionDollar;
            set => SetPropertyValue(nameof(EmployeeCommissionDollar), ref fEmployeeCommissionDollar, value);
        }

        /// <summary>
        /// A whole percentage: 10 means 10%.
        /// </summary>

        decimal fEmployeeCommissionPercent;
        /// <summary>
        /// The range is checked only at Save. A value outside 0 to 100 can be typed in, but it
        /// blocks the commit.
        /// </summary>
        [RuleRange(DefaultContexts.Save, 0, 100)]
        public decimal EmployeeCommissionPercent
        {
            get => fEmployeeCommissionPercent;
            set => SetPropertyValue(nameof(EmployeeCommissionPercent), ref fEmployeeCommissionPercent, value);
        }
    }
}

using System.Collections.Generic;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.HelperEntities
{
    /// <summary>
    /// Popup form for adding inventory items to several service types of the current studio at
    /// once, with one set of usage, price and commission values.
    /// </summary>
    [NonPersistent]
    public class LocationServiceTypeInventoryItemBatch
    {
        public LocationServiceTypeInventoryItemBatch(IList<ServiceType> serviceTypes)
        {
            ServiceTypes = serviceTypes;
            QuantityUsedInService = 1;
        }

        public IList<ServiceType> ServiceTypes { get; }

        public double QuantityUsedInService { get; set; }

        public bool UseServiceQuantity { get; set; }

        [ImmediatePostData]
        public bool InvoiceToCustomer { get; set; }

        [ImmediatePostData]
        public bool UseServicePrice { get; set; }

        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal ServicePrice { get; set; }

        public bool NonTaxable { get; set; }

        [ImmediatePostData]
        public MerchandiseCommissionType CommissionType { get; set; }

        [ModelDefault("DisplayFormat", "{0:c}")]
        public decimal CommissionDollar { get; set; }

        public decimal CommissionPercent { get; set; }
    }
}

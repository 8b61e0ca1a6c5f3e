/*
 * Domain component row pairing a service type with a quantity and amount, with captions set
 * through model defaults.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using System;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.HelperEntities
{
    [DomainComponent]
    public class ServiceGroupService
    {
        [ModelDefault("Caption", "Service Type")]
        public ServiceType ServiceType { get; set; }

        [ModelDefault("Caption", "Quantity")]
        public int Quantity { get; set; }

        [ModelDefault("Caption", "Amount")]
        public decimal Amount { get; set; }
    }
}

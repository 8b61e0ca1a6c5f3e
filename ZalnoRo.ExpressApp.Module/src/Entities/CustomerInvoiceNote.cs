using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [LocationContextCriteria("CustomerInvoice.Location.Oid = CurrentLocationId() Or VisibleToAllLocations = True")]
    public class CustomerInvoiceNote : ZalnoRoNote
    {
        /// <summary>
        /// Note attached to a customer invoice, visible at the invoice's location or everywhere when flagged for all locations.
        /// </summary>
        public CustomerInvoiceNote(Session session) : base(session) { }

        CustomerInvoice fCustomerInvoice;
        [Association("CustomerInvoiceNote")]
        public CustomerInvoice CustomerInvoice
        {
            get => fCustomerInvoice;
            set => SetPropertyValue(nameof(CustomerInvoice), ref fCustomerInvoice, value);
        }
    }
}

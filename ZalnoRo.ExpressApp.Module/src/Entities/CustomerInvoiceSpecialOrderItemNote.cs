using DevExpress.Xpo;
using ZalnoRo.ExpressApp.Module.Attributes;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    [LocationContextCriteria("CustomerInvoiceSpecialOrderItem.Invoice.Location.Oid = CurrentLocationId() Or VisibleToAllLocations = True")]
    public class CustomerInvoiceSpecialOrderItemNote : ZalnoRoNote
    {
        /// <summary>
        /// Note attached to a special order line, visible at its invoice's location or everywhere when flagged for all locations.
        /// </summary>
        public CustomerInvoiceSpecialOrderItemNote(Session session) : base(session) { }

        CustomerInvoiceSpecialOrderItem fCustomerInvoiceSpecialOrderItem;
        [Association("CustomerInvoiceSpecialOrderItemNote")]
        public CustomerInvoiceSpecialOrderItem CustomerInvoiceSpecialOrderItem
        {
            get => fCustomerInvoiceSpecialOrderItem;
            set => SetPropertyValue(nameof(CustomerInvoiceSpecialOrderItem), ref fCustomerInvoiceSpecialOrderItem, value);
        }
    }
}

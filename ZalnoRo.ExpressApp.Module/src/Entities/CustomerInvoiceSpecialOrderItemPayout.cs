/*
 * Links a Payout to one special-order line of an invoice; apart from this link, all fields and
 * behaviour come from Payout.
 */
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// Payout of an employee's commission on one special order line.
    /// </summary>
    public class CustomerInvoiceSpecialOrderItemPayout : Payout
    {
        public CustomerInvoiceSpecialOrderItemPayout(Session session) : base(session) { }

        private CustomerInvoiceSpecialOrderItem fCustomerInvoiceSpecialOrderItem;
        /// <summary>
        /// The association name must equal the one on the collection end, or XPO cannot pair the
        /// two.
        /// </summary>
        [Association("CustomerInvoiceSpecialOrderItemPayout")]
        public CustomerInvoiceSpecialOrderItem CustomerInvoiceSpecialOrderItem
        {
            get { return fCustomerInvoiceSpecialOrderItem; }
            set { SetPropertyValue(nameof(CustomerInvoiceSpecialOrderItem), ref fCustomerInvoiceSpecialOrderItem, value); }
        }
    }
}

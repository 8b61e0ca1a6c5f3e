/*
 * Ties a Payout to one invoice line through an XPO association, whose name must match the
 * Association attribute on the collection end.
 */
using DevExpress.Xpo;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    /// <summary>
    /// Payout of an employee's commission on one invoice line.
    /// </summary>
    public class CustomerInvoiceItemPayout : Payout
    {
        public CustomerInvoiceItemPayout(Session session) : base(session) { }

        private CustomerInvoiceItem fCustomerInvoiceItem;
        [Association("CustomerInvoiceItemPayout")]
        public CustomerInvoiceItem CustomerInvoiceItem
        {
            get { return fCustomerInvoiceItem; }
            set { SetPropertyValue(nameof(CustomerInvoiceItem), ref fCustomerInvoiceItem, value); }
        }
    }
}

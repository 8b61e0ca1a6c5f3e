/*
 * Whether deposits are refunded first or last when an invoice balance is refunded; captions come
 * from XafDisplayName.
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum CustomerInvoiceRefundOrder {
    [XafDisplayName("Refund balance to deposits first")]
    RefundDepositsFirst,
    [XafDisplayName("Refund balance to deposits last")]
    RefundDepositsLast
}

/*
 * Chooses whether invoice items come off on-hand stock when the invoice is paid or when it is
 * saved.
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum CustomerInvoiceItemRemoveOnHandMode {
        [XafDisplayName("Invoice is paid")]
        OnPaid,
        [XafDisplayName("Invoice is saved")]
        OnSaved
    }
}

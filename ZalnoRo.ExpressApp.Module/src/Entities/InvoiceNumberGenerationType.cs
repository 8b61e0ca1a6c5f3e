/*
 * How invoice numbers are generated; DateTime is captioned "Date/Time".
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum InvoiceNumberGenerationType {
        None,
        Incremental,
        [XafDisplayName("Date/Time")]
        DateTime
    }
}

/*
 * A note attached to one Payment, with the rest of its fields coming from ZalnoRoNote. The
 * location filter shows it only when the payment belongs to the current location or the note is
 * marked VisibleToAllLocations.
 */
using DevExpress.Xpo;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using ZalnoRo.ExpressApp.Module.Attributes;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    // Specify more UI options using a declarative approach (https://documentation.devexpress.com/#eXpressAppFramework/CustomDocument112701).
    [LocationContextCriteria("Payment.Location.Oid = CurrentLocationId() Or VisibleToAllLocations = True")]
    public class PaymentNote : ZalnoRoNote
    {
        public PaymentNote(Session session) : base(session) { }

        Payment fPayment;
        [Association("PaymentNote")]
        public Payment Payment
        {
            get => fPayment;
            set
            {
                SetPropertyValue(nameof(Payment), ref fPayment, value);
            }
        }
    }
}

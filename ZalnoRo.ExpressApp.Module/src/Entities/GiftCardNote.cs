/*
 * A note attached to one GiftCard, with the rest of its fields coming from ZalnoRoNote. The
 * location filter shows it only when the gift card belongs to the current location or the note is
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
    [LocationContextCriteria("GiftCard.Location.Oid = CurrentLocationId() Or VisibleToAllLocations = True")]
    // Specify more UI options using a declarative approach (https://documentation.devexpress.com/#eXpressAppFramework/CustomDocument112701).
    public class GiftCardNote : ZalnoRoNote
    {
        public GiftCardNote(Session session) : base(session) { }

        GiftCard fGiftCard;
        [Association("GiftCardNote")]
        public GiftCard GiftCard
        {
            get => fGiftCard;
            set
            {
                SetPropertyValue(nameof(GiftCard), ref fGiftCard, value);
            }
        }
    }
}

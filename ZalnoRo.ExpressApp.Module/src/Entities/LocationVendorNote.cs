/*
 * A note attached to one LocationVendor, with the rest of its fields coming from ZalnoRoNote. The
 * location filter shows it only when the linked vendor record belongs to the current location or
 * the note is marked VisibleToAllLocations.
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
    [LocationContextCriteria("LocationVendor.Location.Oid = CurrentLocationId() Or VisibleToAllLocations = True")]
    public class LocationVendorNote : ZalnoRoNote
    {
        public LocationVendorNote(Session session) : base(session) { }

        LocationVendor fLocationVendor;
        [Association("LocationVendorNote")]
        public LocationVendor LocationVendor
        {
            get => fLocationVendor;
            set
            {
                SetPropertyValue(nameof(LocationVendor), ref fLocationVendor, value);
            }
        }
    }
}

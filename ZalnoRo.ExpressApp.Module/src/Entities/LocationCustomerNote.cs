/*
 * A note attached to one LocationCustomer, with the rest of its fields coming from ZalnoRoNote.
 * The location filter shows it only when the linked customer record belongs to the current
 * location or the note is marked VisibleToAllLocations.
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
    [LocationContextCriteria("LocationCustomer.Location.Oid = CurrentLocationId() Or VisibleToAllLocations = True")]
    // Specify more UI options using a declarative approach (https://documentation.devexpress.com/#eXpressAppFramework/CustomDocument112701).
    public class LocationCustomerNote : ZalnoRoNote
    {
        public LocationCustomerNote(Session session) : base(session) { }

        LocationCustomer fLocationCustomer;
        [Association("LocationCustomerNote")]
        public LocationCustomer LocationCustomer
        {
            get => fLocationCustomer;
            set
            {
                SetPropertyValue(nameof(LocationCustomer), ref fLocationCustomer, value);
            }
        }
    }
}

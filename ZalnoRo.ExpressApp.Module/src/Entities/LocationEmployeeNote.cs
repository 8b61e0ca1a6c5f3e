/*
 * A note attached to one LocationEmployee, with the rest of its fields coming from ZalnoRoNote.
 * The location filter shows it only when the linked employee record belongs to the current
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
    // Specify more UI options using a declarative approach (https://documentation.devexpress.com/#eXpressAppFramework/CustomDocument112701).
    [LocationContextCriteria("LocationEmployee.Location.Oid = CurrentLocationId() Or VisibleToAllLocations = True")]
    public class LocationEmployeeNote : ZalnoRoNote
    {
        public LocationEmployeeNote(Session session) : base(session) { }

        LocationEmployee fLocationEmployee;
        [Association("LocationEmployeeNote")]
        public LocationEmployee LocationEmployee
        {
            get => fLocationEmployee;
            set
            {
                SetPropertyValue(nameof(LocationEmployee), ref fLocationEmployee, value);
            }
        }

    }
}

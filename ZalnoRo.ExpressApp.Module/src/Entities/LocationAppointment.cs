/*
 * Link object that joins one Location to one Appointment, so each instance is one pairing between
 * the two. The associations have no names, so XPO matches them to the collections on the other
 * classes by type. Deferred deletion is turned off, so deleting a link removes its row at once.
 */
namespace ZalnoRo.ExpressApp.Module.Entities {
    using DevExpress.Xpo;
    using DevExpress.ExpressApp;
    using DevExpress.Persistent.Base;
    using DevExpress.Persistent.BaseImpl;

    [DeferredDeletion(false)]
    public class LocationAppointment : BaseObject {
        public LocationAppointment(Session session) : base(session) { }

        Location fLocation;
        [Association]
        [Persistent("Locations")]
        public Location Location {
            get { return fLocation; }
            set {
                SetPropertyValue<Location>("Location", ref fLocation, value);
            }
        }

        Appointment fAppointment;
        [Association]
        [Persistent("Appointments")]
        public Appointment Appointment {
            get { return fAppointment; }
            set {
                SetPropertyValue<Appointment>("Appointment", ref fAppointment, value);
            }
        }

        public override void AfterConstruction() {
            base.AfterConstruction();
        }
    }
}

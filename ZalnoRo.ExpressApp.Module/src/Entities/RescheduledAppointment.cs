/*
 * Records an entry that refers to one Appointment, together with the local time the entry was
 * created.
 */
using DevExpress.ExpressApp.Model;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using System;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    public class RescheduledAppointment : BaseObject
    {
        public RescheduledAppointment(Session session) : base(session) { }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Writes the field directly, so the time is set without a change notification, and
            // only for new objects, not on load.
            fCreatedOn = DateTime.Now;
        }
        private DateTime fCreatedOn;
        [ModelDefault("DisplayFormat", "g")]
        public DateTime CreatedOn
        {
            get { return fCreatedOn; }
            set { SetPropertyValue(nameof(CreatedOn), ref fCreatedOn, value); }
        }
        private Appointment fAppointment;
        [Required]
        public Appointment Appointment
        {
            get { return fAppointment; }
            set { SetPropertyValue(nameof(Appointment), ref fAppointment, value); }
        }
    }
}

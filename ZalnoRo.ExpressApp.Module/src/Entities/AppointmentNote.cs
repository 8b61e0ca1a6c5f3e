/*
 * Persists a note that belongs to one Appointment through an XPO association; the note's own
 * content and behaviour come from the ZalnoRoNote base class.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;

namespace ZalnoRo.ExpressApp.Module.Entities
{
    public class AppointmentNote : ZalnoRoNote
    {
        public AppointmentNote(Session session)
            : base(session)
        {
        }


        #region fAppointment
        private Appointment fAppointment;
        /// <summary>
        /// XPO pairs this reference with the other end by association name, so both ends must use
        /// "AppointmentNote".
        /// </summary>
        [Association("AppointmentNote")]
        public Appointment Appointment
        {
            get { 
                return fAppointment; 
            }
            set { 
                SetPropertyValue(nameof(Appointment), ref fAppointment, value); 
            }
        }
        #endregion fAppointment

    }
}

/*
 * Lifecycle states of an appointment service, from Scheduled (0) through NoShow (5), each naming
 * its own state image through ImageName.
 */
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	public enum AppointmentServiceStatus
	{
		[ImageName("State_AppointmentServiceStatus_Scheduled")]
		Scheduled,
		[ImageName("State_AppointmentServiceStatus_Started")]
		Started,
		[ImageName("State_AppointmentServiceStatus_Late")]
		Late,
		[ImageName("State_AppointmentServiceStatus_Rescheduled")]
		Rescheduled,
		[ImageName("State_AppointmentServiceStatus_Canceled")]
		Canceled,
		[ImageName("State_AppointmentServiceStatus_NoShow")]
		NoShow,
	}
}

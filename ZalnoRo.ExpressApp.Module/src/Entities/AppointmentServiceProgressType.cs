/*
 * Progress stages of an appointment service, each tied to its own state image through ImageName.
 * New, Final and the three work-in-progress steps also carry XafDisplayName captions.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	public enum AppointmentServiceProgressType
	{
		[ImageName("State_AppointmentServiceProgressType_Unspecified")]
		Unspecified,
		[
			ImageName("State_AppointmentServiceProgressType_New"),
			XafDisplayName("New")
		]
		New,
		/// <summary>
		/// The 25, 50 and 75 suffixes are percentage steps that match the captions shown to the
		/// user.
		/// </summary>
		[ImageName("State_AppointmentServiceProgressType_WorkInProgress-25")]
		[XafDisplayName("Work In Progress (25%)")]
		WorkInProgress25,
		[ImageName("State_AppointmentServiceProgressType_WorkInProgress-50")]
		[XafDisplayName("Work In Progress (50%)")]
		WorkInProgress50,
		[ImageName("State_AppointmentServiceProgressType_WorkInProgress-75")]
		[XafDisplayName("Work In Progress (75%)")]
		WorkInProgress75,
		[
			ImageName("State_AppointmentServiceProgressType_Final"),
			XafDisplayName("Final")
		]
		Final,
	}
}

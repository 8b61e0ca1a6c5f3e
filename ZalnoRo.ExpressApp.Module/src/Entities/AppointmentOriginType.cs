using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Entities
{
	/// <summary>
	/// Records where an appointment was created.
	/// </summary>
	public enum AppointmentOriginType
	{
		/// <summary>
		/// The appointment originated from ZalnoRo software.
		/// </summary>
		[ImageName("BO_Service")]
		TattooManagementStudio,

		/// <summary>
		/// The appointment originated from Google calendar, and was imported to ZalnoRo software.
		/// </summary>
		[ImageName("Android")]
		GoogleCalendar,
	}
}

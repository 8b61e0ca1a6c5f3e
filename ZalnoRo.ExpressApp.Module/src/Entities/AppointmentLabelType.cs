/*
 * Two appointment label kinds: Label (0) and Status (1).
 */
namespace ZalnoRo.ExpressApp.Module.Entities
{
	public enum AppointmentLabelType
	{
		Label,
		Status
	}
}

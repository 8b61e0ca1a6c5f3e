/*
 * Kinds of appointment behavior: Service through Sick are 0 to 5, and Other is 99.
 */
namespace ZalnoRo.ExpressApp.Module.Entities
{
	public enum AppointmentBehaviorType
	{
		Service,
		Generic,
		Consultation,
		Preparation,
		Vacation,
		Sick,
		Other = 99,
	}
}

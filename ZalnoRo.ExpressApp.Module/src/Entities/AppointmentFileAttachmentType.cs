/*
 * Categories of appointment file attachment, numbered explicitly from General (0) to Other (5).
 */
namespace ZalnoRo.ExpressApp.Module.Entities
{
	public enum AppointmentFileAttachmentType
	{
		General = 0,
		Inspiration = 1,
		Draft = 2,
		Artwork = 3,
		WorkInProgress = 4,
		Other = 5,
	}
}

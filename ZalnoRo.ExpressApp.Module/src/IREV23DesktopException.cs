using DevExpress.ExpressApp;

namespace ZalnoRo.ExpressApp.Module
{
	/// <summary>
	/// Lets handlers tell whether to suppress any user-facing message for the exception.
	/// </summary>
	public interface IREV23DesktopException
	{
		/// <summary>
		/// If an exception occurs that is raised as a REV23DesktopException, and this is set to true, there
		/// should be no UI for the user regarding this exception.
		/// </summary>
		bool IgnoreUI { get; set; }
	}
}

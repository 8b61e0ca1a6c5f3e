// Stand-in for DevExpress XAF (DevExpress.ExpressApp.Localization), not served by any registry:
// the framework's exception messages that the project raises.
using System.Collections.Generic;

namespace DevExpress.ExpressApp.Localization
{
	public enum ExceptionId { UnableToReadResourceDashboardXmlFile }

	public static class SystemExceptionLocalizer
	{
		static readonly Dictionary<ExceptionId, string> messages = new Dictionary<ExceptionId, string>
		{
			{ ExceptionId.UnableToReadResourceDashboardXmlFile, "Unable to read the dashboard XML file from the '{0}' resource." },
		};
		public static string GetExceptionMessage(ExceptionId id, params object[] args) { return string.Format(messages[id], args); }
	}
}

// Namespaces that files of this program import without using any of their types.
namespace ZalnoRo.ExpressApp.Module.AppointmentChat { }
namespace ZalnoRo.ExpressApp.Module.Chat.ChatCenter { }
namespace ZalnoRo.ExpressApp.Module.Licensing { }
namespace ZalnoRo.ExpressApp.Module.Logging { }
namespace ZalnoRo.ExpressApp.Module.Notifications { }
namespace ZalnoRo.ExpressApp.Module.Services.Documents { }
namespace RENSATIX.Xrms.Common.Licensing { }
namespace RENSATIX.Xrms.Common.Models.Auth0 { }
namespace RENSATIX.IdentityProvider { }
namespace ZalnoRo.ExpressApp.Module.Models
{
	/// <summary>Criteria macros of content filters; the program imports the class and uses none of them.</summary>
	public static class ContentFilterMacros { }
}

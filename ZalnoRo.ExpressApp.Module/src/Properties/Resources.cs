/*
 * Fixed texts for the module; the licence message has a {0} format placeholder that must be filled
 * before it is shown.
 */
namespace ZalnoRo.ExpressApp.Module.Properties
{
    /// <summary>
    /// The module's string resources.
    /// </summary>
    internal static class Resources
    {
        internal static string AdministratorUserName => "Administrator";

        internal static string InsufficientLicenseLocationCount => "Your licence allows {0} studio location(s). Contact support to license more locations.";
    }
}

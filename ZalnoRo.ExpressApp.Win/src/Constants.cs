/*
 * Keeps the sign-in, product and feature identifiers in one place. All of them except
 * XRMS_API_BASE_URL are fixed when the class is initialised.
 */
using ZalnoRo.ExpressApp.Module.Models;

namespace ZalnoRo.ExpressApp.Win
{
    internal static class Constants
    {
        internal static readonly string AUTH_DOMAIN = "identity.example";
        internal static readonly string AUTH_DESKTOP_CLIENT_ID = "YOUR_AUTH_CLIENT_ID";
        internal static readonly string AUTH_XRMS_AUDIENCE = "https://licensing.example";

        internal static readonly string PRODUCT_ID = "cd0eb86b-88be-42d2-bca5-58bbf0c36606";
        internal static readonly string ADDITIONALSTUDIOS_FEATURE_ID = "3ed8c348-d90c-4dc0-90e1-f79fb13b0fb1";
        /// <summary>
        /// This value is read from application settings on every access, so a value changed through
        /// Properties.Settings.Default is seen by the next read.
        /// </summary>
        internal static string XRMS_API_BASE_URL => Properties.Settings.Default.XrmsApiBaseUrl;

    }
}

/*
 * Connection settings for the Bolt and CardPointe services, one set for test and one for
 * production.
 */
namespace RENSATIX.CardConnect.Bolt
{
    internal class Constants
    {
        /// <summary>
        /// Test and production values come in matching groups, so an environment's site name, port
        /// and key belong together and should not be mixed.
        /// </summary>
        protected internal static readonly string BOLT_SITENAME_TEST = "bolt-uat";
        protected internal static readonly int BOLT_PORT_TEST = 6443;
        protected internal static readonly string BOLT_API_KEY_TEST = "YOUR_BOLT_TEST_API_KEY";

        protected internal static readonly string BOLT_API_KEY_PROD = "YOUR_BOLT_PROD_API_KEY";
        protected internal static readonly int BOLT_PORT_PROD = 443;
        protected internal static readonly string BOLT_SITENAME_PROD = "bolt";
        protected internal static readonly int BOLT_API_VERSION = 3;

        protected internal static readonly string CARDPOINTE_SITENAME_TEST = "fts-uat";
        /// <summary>
        /// A complete Basic-scheme authorization value with the scheme word included, unlike the
        /// Bolt keys.
        /// </summary>
        protected internal static readonly string CARDPOINTE_AUTHORIZATION_TEST = "Basic YOUR_CARDPOINTE_TEST_CREDENTIALS";

        protected internal static readonly string CARDPOINTE_SITENAME_PROD = "fts";
        protected internal static readonly string CARDPOINTE_AUTHORIZATION_PROD = "Basic YOUR_CARDPOINTE_PROD_CREDENTIALS";
    }
}

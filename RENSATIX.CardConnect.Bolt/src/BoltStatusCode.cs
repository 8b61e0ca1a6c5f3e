/*
 * Names HTTP status codes by their numeric values, each with readable text in a
 * DescriptionAttribute.
 */
using System.ComponentModel;

namespace RENSATIX.CardConnect.Bolt
{
    /// <summary>
    /// The HTTP status codes the Bolt API answers with.
    /// </summary>
    public enum BoltStatusCode
    {
        /// <summary>
        /// A code not listed here still casts to this enum, but it has no name or description.
        /// </summary>
        [Description("OK")]
        OK = 200,
        [Description("Bad request")]
        BadRequest = 400,
        [Description("Unauthorized, check the API key")]
        Unauthorized = 401,
        [Description("Not found")]
        NotFound = 404,
        [Description("Internal server error")]
        InternalServerError = 500,
        [Description("Service unavailable")]
        ServiceUnavailable = 503
    }
}

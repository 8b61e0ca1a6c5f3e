/*
 * Adds the fields copied from the terminal's authorization response to the base outcome. These
 * include the retrieval reference, token, expiry, auth code, AVS and CVV replies, batch and
 * merchant IDs, and the authorization status.
 */
using RENSATIX.CardConnect.Bolt;

namespace RENSATIX.CardConnect.Activities
{
    public class BaseBoltAuthActivityResult : BaseBoltActivityResult
    {
        public string RetRef { get; set; }
        public string Token { get; set; }
        /// <summary>
        /// AuthActivity sets this to the preset amount, before any tip or surcharge.
        /// </summary>
        public decimal Amount { get; set; }
        public string Expiry { get; set; }
        public string AuthResultJson { get; set; }
        public string AuthCode { get; set; }
        public string ResponseText { get; set; }
        public string ResponseCode { get; set; }
        public string Name { get; set; }
        public string Signature { get; set; }
        public string BatchID { get; set; }
        public string AVSResponse { get; set; }
        public string RespProc { get; set; }
        public string MerchID { get; set; }
        public string CVVResponse { get; set; }
        public AuthorizationResponseStatus ResponseStatus { get; set; }
    }
}

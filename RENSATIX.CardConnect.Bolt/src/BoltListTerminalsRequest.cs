/*
 * Builds the body of a listTerminals request, which needs only a merchant ID and no HSN or session
 * key.
 */
using System;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    [CardConnectRequestEndpoint("listTerminals", "Put")]
    public class BoltListTerminalsRequest : BaseBoltRequest
    {
        [JsonProperty("merchantId")]
        public string MerchantId { get; set; }


        protected BoltListTerminalsRequest(string merchantId)
        {
            MerchantId = merchantId;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null or empty merchant ID. No session header is sent,
        /// since SessionKey stays null.
        /// </summary>
        public static BoltListTerminalsRequest Create(string merchantId)
        {
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));

            return new BoltListTerminalsRequest(merchantId);
        }
    }
}

/*
 * Builds the body of a preconnect request from merchant ID and HSN only. No session key is set, so
 * no session header is sent.
 */
using System;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    [CardConnectRequestEndpoint("preconnect", "Put")]
    public class BoltPreconnectRequest : BaseBoltRequest
    {
        [JsonProperty("merchantId")]
        public string MerchantId { get; set; }


        [JsonProperty("hsn")]
        public string HSN { get; set; }
        

        protected BoltPreconnectRequest(string merchantId, string hsn)
        {
            MerchantId = merchantId;
            HSN = hsn;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null or empty merchant ID or HSN before constructing.
        /// </summary>
        public static BoltPreconnectRequest Create(string merchantId, string hsn)
        {
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));

            if (string.IsNullOrEmpty(hsn))
                throw new ArgumentNullException(nameof(hsn));

            return new BoltPreconnectRequest(merchantId, hsn);
        }
    }
}

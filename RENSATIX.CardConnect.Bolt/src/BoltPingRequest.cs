/*
 * Builds the body of a ping request for a merchant and terminal HSN, with the session key sent as
 * a header.
 */
using System;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    [CardConnectRequestEndpoint("ping", "Put")]
    public class BoltPingRequest : BaseBoltRequest
    {
        [JsonProperty("merchantId")]
        public string MerchantId { get; set; }


        [JsonProperty("hsn")]
        public string HSN { get; set; }
        
        /// <summary>
        /// Assigns without checks; Create performs them.
        /// </summary>
        protected BoltPingRequest(string merchantId, string hsn, string sessionKey)
        {
            MerchantId = merchantId;
            HSN = hsn;
            SessionKey = sessionKey;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null or empty merchant ID, HSN or session key, in
        /// that order.
        /// </summary>
        public static BoltPingRequest Create(string merchantId, string hsn, string sessionKey)
        {
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));

            if (string.IsNullOrEmpty(hsn))
                throw new ArgumentNullException(nameof(hsn));

            if (string.IsNullOrEmpty(sessionKey))
                throw new ArgumentNullException(nameof(sessionKey));

            return new BoltPingRequest(merchantId, hsn, sessionKey);
        }
    }
}

/*
 * Builds the body of a cancel request, naming the merchant and terminal HSN while the session key
 * goes in a header.
 */
using System;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    [CardConnectRequestEndpoint("cancel", "Put")]
    public class BoltCancelRequest : BaseBoltRequest
    {
        [JsonProperty("merchantId")]
        public string MerchantId { get; set; }


        [JsonProperty("hsn")]
        public string HSN { get; set; }
        
        /// <summary>
        /// Assigns without checks; Create performs them.
        /// </summary>
        protected BoltCancelRequest(string merchantId, string hsn, string sessionKey)
        {
            MerchantId = merchantId;
            HSN = hsn;
            SessionKey = sessionKey;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null or empty merchant ID, HSN or session key, in
        /// that order, before constructing.
        /// </summary>
        public static BoltCancelRequest Create(string merchantId, string hsn, string sessionKey)
        {
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));
            
            if (string.IsNullOrEmpty(hsn))
                throw new ArgumentNullException(nameof(hsn));
            
            if (string.IsNullOrEmpty(sessionKey))
                throw new ArgumentNullException(nameof(sessionKey));

            return new BoltCancelRequest(merchantId, hsn, sessionKey);
        }
    }
}

/*
 * Builds the body of a connect request. It takes no session key, so BoltClient sends no session
 * header for it, and any key in the reply header is copied onto the response.
 */
using System;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    [CardConnectRequestEndpoint("connect", "Put")]
    public class BoltConnectRequest : BaseBoltRequest
    {
        [JsonProperty("merchantId")]
        public string MerchantId { get; set; }


        [JsonProperty("hsn")]
        public string HSN { get; set; }


        [JsonProperty("token")]
        public string Token { get; set; }


        [JsonProperty("force")]
        public bool Force { get; set; }



        protected BoltConnectRequest(string merchantId, string hsn, string token = null, bool force = false)
        {
            MerchantId = merchantId;
            HSN = hsn;
            Token = token;
            Force = force;
        }

        /// <summary>
        /// Only merchant ID and HSN are required. Token stays null and force false unless given,
        /// and a null token is still serialized as "token": null.
        /// </summary>
        public static BoltConnectRequest Create(string merchantId, string hsn, string token = null, bool force = false)
        {
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));

            if (string.IsNullOrEmpty(hsn))
                throw new ArgumentNullException(nameof(hsn));

            return new BoltConnectRequest(merchantId, hsn, token, force);
        }
    }
}

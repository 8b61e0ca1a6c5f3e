/*
 * Builds the body of a dateTime request, sending a DateTime value for the terminal along with
 * merchant and HSN.
 */
using System;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    [CardConnectRequestEndpoint("dateTime", "Put")]
    public class BoltDateTimeRequest : BaseBoltRequest
    {
        [JsonProperty("merchantId")]
        public string MerchantId { get; set; }


        [JsonProperty("hsn")]
        public string HSN { get; set; }
        
        /// <summary>
        /// Newtonsoft writes this in its default ISO 8601 form, so the DateTimeKind decides whether
        /// a Z or offset suffix is written.
        /// </summary>
        [JsonProperty("dateTime")]
        public DateTime DateTime { get; set; }
        

        protected BoltDateTimeRequest(string merchantId, string hsn, string sessionKey, DateTime dateTime)
        {
            MerchantId = merchantId;
            HSN = hsn;
            SessionKey = sessionKey;
            DateTime = dateTime;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null or empty merchant ID, HSN or session key. The
        /// date is not checked, so default(DateTime) is sent as is.
        /// </summary>
        public static BoltDateTimeRequest Create(string merchantId, string hsn, string sessionKey, DateTime dateTime)
        {
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));
            
            if (string.IsNullOrEmpty(hsn))
                throw new ArgumentNullException(nameof(hsn));
            
            if (string.IsNullOrEmpty(sessionKey))
                throw new ArgumentNullException(nameof(sessionKey));

            return new BoltDateTimeRequest(merchantId, hsn, sessionKey, dateTime);
        }
    }   
}

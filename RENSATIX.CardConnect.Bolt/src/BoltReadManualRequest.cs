/*
 * Body of the Bolt readManual call, which has the card number keyed in on the terminal. Unlike
 * readCard it carries no amount and no PIN option, but it can ask for the expiration date. Create
 * checks merchant, terminal and session before building it.
 */
using System;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    /// <summary>
    /// Sent as a PUT to readManual; SessionKey is inherited from BaseBoltRequest.
    /// </summary>
    [CardConnectRequestEndpoint("readManual", "Put")]
    public class BoltReadManualRequest : BaseBoltRequest
    {
        [JsonProperty("merchantId")]
        public string MerchantId { get; set; }


        [JsonProperty("hsn")]
        public string HSN { get; set; }


        [JsonProperty("includeSignature")]
        public bool IncludeSignature { get; set; }


        /// <summary>
        /// Set from ReadActivityOptions.IncludeExpirationDate by ReadActivity.
        /// </summary>
        [JsonProperty("includeExpirationDate")]
        public bool IncludeExpirationDate { get; set; }


        [JsonProperty("beep")]
        public bool Beep { get; set; }

        /// <summary>
        /// Protected, so outside subclasses Create is the only entry point.
        /// </summary>
        protected BoltReadManualRequest(string merchantId, string hsn, string sessionKey, bool includeSignature, bool includeExpirationDate, bool beep)
        {
            MerchantId = merchantId;
            HSN = hsn;
            SessionKey = sessionKey;
            IncludeSignature = includeSignature;
            IncludeExpirationDate = includeExpirationDate;
            Beep = beep;
        }

        /// <summary>
        /// Same guards as the other read requests: an empty or null merchant, terminal or session
        /// throws ArgumentNullException.
        /// </summary>
        public static BoltReadManualRequest Create(string merchantId, string hsn, string sessionKey, bool includeSignature, bool includeExpirationDate, bool beep)
        {
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));

            if (string.IsNullOrEmpty(hsn))
                throw new ArgumentNullException(nameof(hsn));

            if (string.IsNullOrEmpty(sessionKey))
                throw new ArgumentNullException(nameof(sessionKey));

            return new BoltReadManualRequest(merchantId, hsn, sessionKey, includeSignature, includeExpirationDate, beep);
        }
    }
}

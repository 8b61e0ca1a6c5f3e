/*
 * Builds the body of the Bolt readCard call, which reads a card on the terminal for an amount,
 * with the chosen signature, amount display and PIN options. Callers go through Create, which
 * refuses a missing merchant, terminal or session before the object exists.
 */
using System;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    /// <summary>
    /// Sent as a PUT to readCard; SessionKey is inherited from BaseBoltRequest.
    /// </summary>
    [CardConnectRequestEndpoint("readCard", "Put")]
    public class BoltReadCardRequest : BaseBoltRequest
    {
        [JsonProperty("merchantId")]
        public string MerchantId { get; set; }


        [JsonProperty("hsn")]
        public string HSN { get; set; }


        /// <summary>
        /// Already in the API's string form; BaseBoltActivity.ReadCard converts the decimal with
        /// AmountHelper.
        /// </summary>
        [JsonProperty("amount")]
        public string Amount { get; set; }


        [JsonProperty("includeSignature")]
        public bool IncludeSignature { get; set; }


        [JsonProperty("includeAmountDisplay")]
        public bool IncludeAmountDisplay { get; set; }


        [JsonProperty("includePIN")]
        public bool IncludePIN { get; set; }


        [JsonProperty("beep")]
        public bool Beep { get; set; }

        /// <summary>
        /// Protected, so outside subclasses Create and its checks are the only way to get an
        /// instance.
        /// </summary>
        protected BoltReadCardRequest(string merchantId, string hsn, string sessionKey, string amount, bool includeSignature, bool includeAmountDisplay, bool includePIN, bool beep)
        {
            MerchantId = merchantId;
            HSN = hsn;
            SessionKey = sessionKey;
            Amount = amount;
            IncludeSignature = includeSignature;
            IncludeAmountDisplay = includeAmountDisplay;
            IncludePIN = includePIN;
            Beep = beep;
        }

        public static BoltReadCardRequest Create(string merchantId, string hsn, string sessionKey, string amount, bool includeSignature, bool includeAmountDisplay, bool includePIN, bool beep)
        {
            // Empty strings are rejected like null, and both throw ArgumentNullException; amount
            // is not checked, so a null Amount reaches the request.
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));

            if (string.IsNullOrEmpty(hsn))
                throw new ArgumentNullException(nameof(hsn));

            if (string.IsNullOrEmpty(sessionKey))
                throw new ArgumentNullException(nameof(sessionKey));

            return new BoltReadCardRequest(merchantId, hsn, sessionKey, amount, includeSignature, includeAmountDisplay, includePIN, beep);
        }
    }
}

/*
 * Body of the Bolt readConfirmation call, which shows a prompt on the terminal for the customer to
 * confirm; Create checks merchant, terminal and session before building it.
 */
using System;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    /// <summary>
    /// Sent as a PUT to readConfirmation; SessionKey is inherited from BaseBoltRequest.
    /// </summary>
    [CardConnectRequestEndpoint("readConfirmation", "Put")]
    public class BoltReadConfirmationRequest : BaseBoltRequest
    {
        [JsonProperty("merchantId")]
        public string MerchantId { get; set; }


        [JsonProperty("hsn")]
        public string HSN { get; set; }


        [JsonProperty("prompt")]
        public string Prompt { get; set; }


        [JsonProperty("beep")]
        public bool Beep { get; set; }

        /// <summary>
        /// Protected, so outside subclasses Create is the only entry point.
        /// </summary>
        protected BoltReadConfirmationRequest(string merchantId, string hsn, string sessionKey, string prompt, bool beep)
        {
            MerchantId = merchantId;
            HSN = hsn;
            SessionKey = sessionKey;
            Prompt = prompt;
            Beep = beep;
        }

        /// <summary>
        /// The prompt is not checked, so a null or empty prompt is sent as given; a missing session
        /// throws, which is what stops Confirm before Connect.
        /// </summary>
        public static BoltReadConfirmationRequest Create(string merchantId, string hsn, string sessionKey, string prompt, bool beep)
        {
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));

            if (string.IsNullOrEmpty(hsn))
                throw new ArgumentNullException(nameof(hsn));

            if (string.IsNullOrEmpty(sessionKey))
                throw new ArgumentNullException(nameof(sessionKey));

            return new BoltReadConfirmationRequest(merchantId, hsn, sessionKey, prompt, beep);
        }
    }
}

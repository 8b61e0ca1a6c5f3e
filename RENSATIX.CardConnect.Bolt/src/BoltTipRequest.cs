/*
 * Body of the Bolt tip call, which prompts the customer on the terminal for a tip over a base
 * amount, with optional percentage choices. Create checks merchant, terminal and session before
 * building it.
 */
using System;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    /// <summary>
    /// Sent as a PUT to tip; SessionKey is inherited from BaseBoltRequest.
    /// </summary>
    [CardConnectRequestEndpoint("tip", "Put")]
    public class BoltTipRequest : BaseBoltRequest
    {
        [JsonProperty("merchantId")]
        public string MerchantId { get; set; }


        [JsonProperty("hsn")]
        public string HSN { get; set; }


        [JsonProperty("prompt")]
        public string Prompt { get; set; }


        /// <summary>
        /// The base amount in the API's string form, made by AmountHelper in BaseBoltActivity.Tip.
        /// </summary>
        [JsonProperty("amount")]
        public string Amount { get; set; }


        [JsonProperty("includeAmountDisplay")]
        public bool IncludeAmountDisplay { get; set; }


        [JsonProperty("beep")]
        public bool Beep { get; set; }


        /// <summary>
        /// Whole percentages offered as choices, e.g. 15, 18 and 20.
        /// </summary>
        [JsonProperty("tipPercentPresets")]
        public int[] TipPercentPresets { get; set; }

        /// <summary>
        /// Protected, so outside subclasses Create is the only entry point.
        /// </summary>
        protected BoltTipRequest(string merchantId, string hsn, string sessionKey, string prompt, string amount, bool includeAmountDisplay, bool beep, int[] tipPercentPresets)
        {
            MerchantId = merchantId;
            HSN = hsn;
            SessionKey = sessionKey;
            Prompt = prompt;
            Amount = amount;
            IncludeAmountDisplay = includeAmountDisplay;
            Beep = beep;
            TipPercentPresets = tipPercentPresets;
        }

        /// <summary>
        /// Neither the prompt nor tipPercentPresets is checked; a null array is stored as null on
        /// the request.
        /// </summary>
        public static BoltTipRequest Create(string merchantId, string hsn, string sessionKey, string prompt, string amount, bool includeAmountDisplay, bool beep, int[] tipPercentPresets)
        {
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));

            if (string.IsNullOrEmpty(hsn))
                throw new ArgumentNullException(nameof(hsn));

            if (string.IsNullOrEmpty(sessionKey))
                throw new ArgumentNullException(nameof(sessionKey));

            return new BoltTipRequest(merchantId, hsn, sessionKey, prompt, amount, includeAmountDisplay, beep, tipPercentPresets);
        }
    }
}

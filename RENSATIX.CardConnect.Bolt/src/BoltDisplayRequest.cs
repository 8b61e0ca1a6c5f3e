/*
 * Builds the body of a display request carrying text for the terminal screen. Create validates the
 * identifiers and the length, and the constructor unescapes the text.
 */
using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    [CardConnectRequestEndpoint("display", "Put")]
    public class BoltDisplayRequest : BaseBoltRequest
    {
        [JsonProperty("merchantId")]
        public string MerchantId { get; set; }


        [JsonProperty("hsn")]
        public string HSN { get; set; }


        [JsonProperty("text")]
        public string Text { get; set; }
        

        protected BoltDisplayRequest(string merchantId, string hsn, string sessionKey, string text)
        {
            MerchantId = merchantId;
            HSN = hsn;
            SessionKey = sessionKey;
            // Regex.Unescape turns escape sequences into characters, so the two characters \n
            // become a newline. A lone trailing backslash makes it throw.
            Text = text == null ? null : Regex.Unescape(text);
        }

        public static BoltDisplayRequest Create(string merchantId, string hsn, string sessionKey, string text)
        {
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));

            if (string.IsNullOrEmpty(hsn))
                throw new ArgumentNullException(nameof(hsn));

            if (string.IsNullOrEmpty(sessionKey))
                throw new ArgumentNullException(nameof(sessionKey));

            // The length is checked before unescaping, so text of up to 1000 characters passes
            // even if it shrinks afterwards. Longer text throws ArgumentNullException.
            if (text?.Length > 1000)
                throw new ArgumentNullException("The text property cannot exceed 1000 characters.");

            return new BoltDisplayRequest(merchantId, hsn, sessionKey, text);
        }
    }
}

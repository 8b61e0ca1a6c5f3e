/*
 * Builds the body of an authCard request, which BoltClient posts as JSON with the session key
 * moved into a header. Create checks the three identifiers and then hands every option to the
 * protected constructor, which is the only way to build one.
 */
using System;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    [CardConnectRequestEndpoint("authCard", "Put")]
    public class BoltAuthCardRequest : BaseBoltRequest
    {
        [JsonProperty("merchantId")]
        public string MerchantId { get; set; }


        /// <summary>
        /// Never set by Create or the constructor, so it serializes as null unless a caller assigns
        /// it afterwards.
        /// </summary>
        [JsonProperty("authMerchantId")]
        public string AuthMerchantId { get; set; }


        [JsonProperty("hsn")]
        public string HSN { get; set; }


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
        /// The constructor always overwrites this initializer, so passing null to Create sends
        /// "aid": null rather than "credit".
        /// </summary>
        [JsonProperty("aid")]
        public string Aid { get; set; } = "credit";


        [JsonProperty("includeAVS")]
        public bool IncludeAVS { get; set; }


        [JsonProperty("capture")]
        public bool Capture { get; set; }


        [JsonProperty("printReceipt")]
        public bool PrintReceipt { get; set; }


        /// <summary>
        /// Assigns without validation, so callers outside subclasses must go through Create.
        /// </summary>
        protected BoltAuthCardRequest(string merchantId, string hsn, string sessionKey, string amount, bool includeSignature, bool includeAmountDisplay, bool includePIN, bool beep, string aid, bool includeAVS, bool capture, bool printReceipt)
        {
            MerchantId = merchantId;
            HSN = hsn;
            SessionKey = sessionKey;
            Amount = amount;
            IncludeSignature = includeSignature;
            IncludeAmountDisplay = includeAmountDisplay;
            IncludePIN = includePIN;
            Beep = beep;
            Aid = aid;
            IncludeAVS = includeAVS;
            Capture = capture;
            PrintReceipt = printReceipt;
        }
        
        /// <summary>
        /// Throws ArgumentNullException for a null or empty merchant ID, HSN or session key,
        /// checked in that order. Amount, aid and the flags pass through unchecked, so an empty
        /// amount is sent as is.
        /// </summary>
        public static BoltAuthCardRequest Create(string merchantId, string hsn, string sessionKey, string amount, bool includeSignature, bool includeAmountDisplay, bool includePIN, bool beep, string aid, bool includeAVS, bool capture, bool printReceipt)
        {
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));
            
            if (string.IsNullOrEmpty(hsn))
                throw new ArgumentNullException(nameof(hsn));
            
            if (string.IsNullOrEmpty(sessionKey))
                throw new ArgumentNullException(nameof(sessionKey));

            return new BoltAuthCardRequest(merchantId, hsn, sessionKey, amount, includeSignature, includeAmountDisplay, includePIN, beep, aid, includeAVS, capture, printReceipt);
        }
    }
}

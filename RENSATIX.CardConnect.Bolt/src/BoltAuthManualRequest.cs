/*
 * Builds the body of an authManual request. Unlike the card variant it carries an includeCVV flag
 * instead of includePIN and aid. Validation of merchant ID, HSN and session key lives in the
 * protected constructor, so subclasses get the same checks, and Create only forwards its
 * arguments.
 */
using System;
using Newtonsoft.Json;

namespace RENSATIX.CardConnect.Bolt
{
    [CardConnectRequestEndpoint("authManual", "Put")]
    public class BoltAuthManualRequest : BaseBoltRequest
    {
        [JsonProperty("merchantId")]
        public string MerchantId { get; set; }


        /// <summary>
        /// Not assigned by the constructor, so it serializes as null unless set afterwards.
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


        [JsonProperty("beep")]
        public bool Beep { get; set; }


        [JsonProperty("includeAVS")]
        public bool IncludeAVS { get; set; }


        [JsonProperty("includeCVV")]
        public bool IncludeCVV { get; set; }


        [JsonProperty("capture")]
        public bool Capture { get; set; }


        [JsonProperty("printReceipt")]
        public bool PrintReceipt { get; set; }



        /// <summary>
        /// Throws ArgumentNullException for a null or empty merchant ID, HSN or session key before
        /// any property is assigned. Amount and the flags are copied unchecked.
        /// </summary>
        protected BoltAuthManualRequest(string merchantId, string hsn, string sessionKey, string amount, bool includeSignature, bool includeAmountDisplay, bool beep, bool includeAVS, bool includeCVV, bool capture, bool printReceipt)
        {
            if (string.IsNullOrEmpty(merchantId))
                throw new ArgumentNullException(nameof(merchantId));

            if (string.IsNullOrEmpty(hsn))
                throw new ArgumentNullException(nameof(hsn));

            if (string.IsNullOrEmpty(sessionKey))
                throw new ArgumentNullException(nameof(sessionKey));

            MerchantId = merchantId;
            HSN = hsn;
            // Kept on the base property, which is excluded from JSON and sent by BoltClient as a
            // header.
            SessionKey = sessionKey;
            Amount = amount;
            IncludeSignature = includeSignature;
            IncludeAmountDisplay = includeAmountDisplay;
            Beep = beep;
            IncludeAVS = includeAVS;
            IncludeCVV = includeCVV;
            Capture = capture;
            PrintReceipt = printReceipt;
        }

        /// <summary>
        /// Forwards every argument unchanged, so a null or empty identifier surfaces as the
        /// constructor's ArgumentNullException.
        /// </summary>
        public static BoltAuthManualRequest Create(string merchantId, string hsn, string sessionKey, string amount, bool includeSignature, bool includeAmountDisplay, bool beep, bool includeAVS, bool includeCVV, bool capture, bool printReceipt)
        {
            return new BoltAuthManualRequest(merchantId, hsn, sessionKey, amount, includeSignature, includeAmountDisplay, beep, includeAVS, includeCVV, capture, printReceipt);
        }
    }
}

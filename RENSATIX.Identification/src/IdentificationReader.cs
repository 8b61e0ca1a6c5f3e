/*
 * Turns raw card text into an AAMVAData. ReadData detects magstripe or barcode from the text and
 * its iin, then picks a decoder class by reflection over AAMVAShimAttribute markers, falling back
 * to a generic decoder. It runs that decoder and scrambles the result when the license check has
 * left the reader in evaluation mode. The license check runs in the constructor and again whenever
 * LicenseKey is set. Failures inside ReadData surface as AAMVAReadException.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Text.RegularExpressions;
using RENSATIX.Identification.AAMVA;
using RENSATIX.Identification.Licensing;
using RENSATIX.Identification.AAMVA.Magstripe;
using RENSATIX.Identification.AAMVA.Barcode;

namespace RENSATIX.Identification
{
    [LicenseProvider(typeof(REV23LicenseProvider))]
    public class IdentificationReader : Component
    {
        [Category("License"), Description("Sets the license key for use on the control.")]
        public string LicenseKey
        {
            get { return DeveloperKey; }
            // The key is stored in a static property, so setting it on one reader changes it for
            // every reader. Other instances keep their evaluation flag until their own license
            // check runs again.
            set
            {
                DeveloperKey = value;
                CheckLicense();
            }
        }
        [Browsable(false)]
        public static string DeveloperKey { get; set; }

        /// <summary>
        /// Starts true, so a reader stays in evaluation mode unless LicenseManager.Validate returns
        /// a REV23IdentificationLicense.
        /// </summary>
        private bool _isEvaluation = true;

        public IdentificationReader()
        {
            CheckLicense();
        }

        private void CheckLicense()
        {
            var license = LicenseManager.Validate(typeof(IdentificationReader), this) as REV23IdentificationLicense;

            if (license != null)
                _isEvaluation = license.IsEvaluation;
        }

        /// <summary>
        /// Tries the magstripe pattern before the barcode pattern, so text matching both is treated
        /// as magstripe. Text matching neither throws, and ReadData wraps that exception.
        /// </summary>
        private static AAMVADataType GetCardType(string data, out string iin)
        {
            var magstripeIin = GetMagstripeIin(data);

            if (!string.IsNullOrEmpty(magstripeIin))
            {
                iin = magstripeIin;
                return AAMVADataType.Magstripe;
            }

            var barcodeIin = GetBarcodeIin(data);

            if (!string.IsNullOrEmpty(barcodeIin))
            {
                iin = barcodeIin;
                return AAMVADataType.Barcode;
            }

            throw new Exception("Unknown card type");
        }

        private static AAMVAShimAttribute[] GetAAMVAIinAttribute(Type cardReaderType)
        {
            var customAttributes = (AAMVAShimAttribute[])cardReaderType.GetCustomAttributes(typeof(AAMVAShimAttribute), false);
            if (customAttributes.Length != 0)
                return customAttributes;

            return null;
        }

        /// <summary>
        /// Only types whose direct base type is AAMVADataDecoder or a subclass of it are examined.
        /// This covers the generic decoders and the shims but not AAMVADataDecoder itself. The
        /// first type with an attribute matching both iin and card type is created. GetTypes has no
        /// guaranteed order, so if two classes claim the same pair, which one is chosen is
        /// unpredictable.
        /// </summary>
        private static AAMVADataDecoder GetCardReader(AAMVADataType cardType, string iin)
        {
            foreach (var type in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (!typeof(AAMVADataDecoder).IsAssignableFrom(type.BaseType))
                    continue;

                var attributes = GetAAMVAIinAttribute(type);

                if (attributes == null)
                    continue;

                for (var i = 0; i < attributes.Length; i++)
                {
                    if (attributes[i].Iin != iin || attributes[i].CardType != cardType)
                        continue;

                    return (AAMVADataDecoder)Activator.CreateInstance(type);
                }
            }

            if (cardType == AAMVADataType.Barcode)
                return new AAMVABarcodeDataDecoder();

            return cardType == AAMVADataType.Magstripe ? new AAMVAMagstripeDataDecoder() : null;
        }

        /// <summary>
        /// Replaces public instance properties through reflection. Non-null strings become
        /// "[Unlicensed] " followed by their characters shuffled, dates become today and chars
        /// become 'X'.
        /// </summary>
        private void ScrambleData(AAMVAData aamvaCard)
        {
            PropertyInfo[] properties = aamvaCard.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach (var property in properties)
            {
                var value = property.GetValue(aamvaCard, null);

                if (property.PropertyType == typeof(string) && value != null)
                {
                    property.SetValue(aamvaCard,
                                      $"[Unlicensed] {ScrambleText(value.ToString())}",
                                      null);
                }

                if (property.PropertyType == typeof(DateTime) && value != null)
                    property.SetValue(aamvaCard, DateTime.Today, null);

                if (property.PropertyType == typeof(char) && value != null)
                    property.SetValue(aamvaCard, 'X', null);
            }
        }

        /// <summary>
        /// Builds a random permutation by placing each character of the text, in order, into a
        /// randomly chosen empty slot, retrying until a free slot is drawn. An empty string returns
        /// empty.
        /// </summary>
        private string ScrambleText(string text)
        {
            var r = new Random();

            int curLen;
            int len = text.Length;
            string sTemp = "";
            var temp = new string[len];
            int iTemp = 0;

            while (iTemp < len)
            {
                // Convert.ToInt16 rounds, so a draw near 1.0 can give len itself, which the next
                // line rejects along with occupied slots. For len 4 and a draw of 0.9, 3.6 rounds
                // to 4 and the draw is retried.
                curLen = Convert.ToInt16(len * r.NextDouble());

                //While the char at pos curLen is empty we assign this char.
                if (curLen == len || temp[curLen] != null) continue;

                temp[curLen] = text.Substring(iTemp, 1);
                iTemp++;
            }

            for (int i = 0; i <= len - 1; i++)
                sTemp += temp[i];

            return sTemp;
        }

        /// <summary>
        /// Returns null for null or empty input. Any exception, including the AAMVAReadException
        /// built by the inner handler, is caught by the outer handler and wrapped in a new
        /// AAMVAReadException.
        /// </summary>
        public AAMVAData ReadData(string data)
        {
            if (string.IsNullOrEmpty(data))
                return null;

            try
            {
                string iin;
                var cardType = GetCardType(data, out iin);
                var cardReader = GetCardReader(cardType, iin);

                try
                {
                    var aamvaCard = cardReader.ReadData(data);

                    if (_isEvaluation)
                        ScrambleData(aamvaCard);

                    return aamvaCard;
                }
                catch (AAMVAFormatException formatException)
                {
                    throw new AAMVAReadException(formatException.Message, formatException);
                }
            }
            catch (Exception ex)
            {
                throw new AAMVAReadException(ex.Message, ex);
            }
        }

        private static string GetMagstripeIin(string data)
        {
            var match = Regex.Match(data, AAMVA.Magstripe.Constants.IINREGEX, RegexOptions.Singleline);

            // Returns empty when the pattern does not match, which GetCardType treats as "not this
            // card type".
            return string.IsNullOrEmpty(match.Value) ? string.Empty : match.Groups["iin"].Value;
        }

        private static string GetBarcodeIin(string data)
        {
            var match = Regex.Match(data, AAMVA.Barcode.Constants.IINREGEX, RegexOptions.Singleline);

            return string.IsNullOrEmpty(match.Value) ? string.Empty : match.Groups["iin"].Value;
        }

    }
}

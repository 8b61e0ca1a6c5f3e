/*
 * Turns the keystrokes of a keyboard-emulating card reader into card events. KeyPress buffers
 * characters until a carriage return or line feed, then hands the buffer to ProcessRawData, which
 * can also be called directly with a whole swipe. Each processed string raises one of three
 * events: success with a PaymentCard, failure with a reason, or a track error. With no subscriber
 * attached, nothing is raised.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ZalnoRo.CreditCard.Magstripe
{
    /// <summary>
    /// Collects the keys a keyboard-wedge card reader types and, on Enter, turns the tracks into a
    /// PaymentCard. Plain digits (a barcode) are taken as the card number.
    /// </summary>
    public class MagstripeKeyReader : IDisposable
    {
        // Track 1 (format B): %B<number>^<name>^<YYMM><service code><discretionary>?
        static readonly Regex Track1 = new Regex(@"%B(?<pan>\d{1,19})\^(?<name>[^\^]*)\^(?<exp>\d{4})(?<data>[^?]*)\?");
        // Track 2: ;<number>=<YYMM><service code><discretionary>?
        static readonly Regex Track2 = new Regex(@";(?<pan>\d{1,19})=(?<exp>\d{4})(?<data>[^?]*)\?");
        // A gift card carries its balance between dollar signs in track 1's discretionary data.
        static readonly Regex GiftCardAmount = new Regex(@"\$(?<amount>\d+(?:\.\d{1,2})?)\$");

        /// <summary>
        /// Holds the characters typed since the last line end. It persists across KeyPress calls,
        /// so one reader instance serves one input source.
        /// </summary>
        readonly StringBuilder buffer = new StringBuilder();

        public event EventHandler<CreditCardMagstripeSuccesfulEventArgs> CardScanSuccessful;
        public event EventHandler<CreditCardMagstripeFailedEventArgs> CardScanFailed;
        public event EventHandler<CreditCardTrackErrorEventArgs> CardScanTrackError;

        public void KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r' || e.KeyChar == '\n')
            {
                var data = buffer.ToString();
                buffer.Clear();
                ProcessRawData(data);
            }
            else
            {
                buffer.Append(e.KeyChar);
            }
        }

        public void ProcessRawData(string data)
        {
            // Null and whitespace-only input both end as NoData, and the event receives the
            // original, untrimmed data.
            var text = (data ?? string.Empty).Trim();
            if (text.Length == 0)
            {
                CardScanFailed?.Invoke(this, new CreditCardMagstripeFailedEventArgs(data, CreditCardMagstripeFailureReason.NoData, "No card data was read."));
                return;
            }

            var track1 = Track1.Match(text);
            var track2 = Track2.Match(text);
            if (!track1.Success && !track2.Success)
            {
                // These error markers are checked only when neither track matched. A swipe with
                // one good track and one error track therefore still succeeds on the good one.
                if (text.Contains("%E?") || text.Contains(";E?"))
                {
                    CardScanTrackError?.Invoke(this, new CreditCardTrackErrorEventArgs(data));
                }
                else if (Regex.IsMatch(text, @"^\d{4,19}$"))
                {
                    CardScanSuccessful?.Invoke(this, new CreditCardMagstripeSuccesfulEventArgs(new PaymentCard { PrimaryAccountNumber = text }));
                }
                else
                {
                    CardScanFailed?.Invoke(this, new CreditCardMagstripeFailedEventArgs(data, CreditCardMagstripeFailureReason.InvalidFormat, "The card data is not in a format that can be read."));
                }
                return;
            }

            // When both tracks are read, their numbers must agree; when only one is read, it is
            // used alone.
            if (track1.Success && track2.Success && track1.Groups["pan"].Value != track2.Groups["pan"].Value)
            {
                CardScanFailed?.Invoke(this, new CreditCardMagstripeFailedEventArgs(data, CreditCardMagstripeFailureReason.TrackMismatch, "The card number differs between tracks."));
                return;
            }

            var card = new PaymentCard { PrimaryAccountNumber = (track1.Success ? track1 : track2).Groups["pan"].Value };
            // Only track 1 is searched for a balance. For example, %B6000^GIFT^2512101$25.50$?
            // gives the number 6000, the expiry group 2512 and the data 101$25.50$, so the amount
            // is 25.50. Match.Empty fills in when track 1 is missing, so the Success check needs
            // no extra branch.
            var amount = track1.Success ? GiftCardAmount.Match(track1.Groups["data"].Value) : Match.Empty;
            if (amount.Success)
            {
                // The pattern allows at most two decimals and is parsed with the invariant
                // culture, so the point is the separator whatever the machine's locale. Without
                // the dollar pattern, the card keeps its default type.
                card.GiftCardAmount = decimal.Parse(amount.Groups["amount"].Value, System.Globalization.CultureInfo.InvariantCulture);
                card.Type = PaymentCardType.GiftCard;
            }
            CardScanSuccessful?.Invoke(this, new CreditCardMagstripeSuccesfulEventArgs(card));
        }

        public void Dispose()
        {
            buffer.Clear();
        }
    }
}

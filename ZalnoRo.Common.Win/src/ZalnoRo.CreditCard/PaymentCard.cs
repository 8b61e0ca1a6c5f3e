using System.Linq;
using System.Text.RegularExpressions;

namespace ZalnoRo.CreditCard
{
    /// <summary>
    /// A card read from a swipe, a barcode or typed in. Unless a reader sets it, the type is
    /// derived from the number: a bank brand when the number starts like one and passes the
    /// Luhn check, a gift card for any other number, None when it is not a number at all.
    /// </summary>
    public class PaymentCard
    {
        const string BRAND_REGEX = @"^(?:(?<Visa>4)|(?<MasterCard>5[1-5]|2[2-7])|(?<AmericanExpress>3[47])|(?<Discover>6011|64[4-9]|65)|(?<DinersClub>30[0-5]|36|38)|(?<JapanCreditBureau>35))";

        PaymentCardType? type;

        public string PrimaryAccountNumber { get; set; }

        /// <summary>
        /// Balance encoded on a gift card's track, zero when the card carries none.
        /// </summary>
        public decimal GiftCardAmount { get; set; }

        public PaymentCardType Type
        {
            get { return type ?? GetCardType(PrimaryAccountNumber); }
            set { type = value; }
        }

        static PaymentCardType GetCardType(string number)
        {
            if (string.IsNullOrEmpty(number) || !number.All(char.IsDigit))
                return PaymentCardType.None;

            var match = Regex.Match(number, BRAND_REGEX);
            if (match.Success && IsLuhnValid(number))
            {
                foreach (var name in new[] { "Visa", "MasterCard", "AmericanExpress", "Discover", "DinersClub", "JapanCreditBureau" })
                {
                    if (match.Groups[name].Success)
                        return (PaymentCardType)System.Enum.Parse(typeof(PaymentCardType), name);
                }
            }
            return PaymentCardType.GiftCard;
        }

        static bool IsLuhnValid(string number)
        {
            int sum = 0;
            for (int i = 0; i < number.Length; i++)
            {
                int digit = number[number.Length - 1 - i] - '0';
                if (i % 2 == 1)
                {
                    digit *= 2;
                    if (digit > 9)
                        digit -= 9;
                }
                sum += digit;
            }
            return sum % 10 == 0;
        }
    }
}

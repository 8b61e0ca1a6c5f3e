/*
 * Writes currency amounts in words for checks. NumberToCurrencyText rounds and splits off the
 * cents, NumberToText breaks the dollars into groups of thousands, and GroupToText spells each
 * group from the word tables.
 */
using System;

namespace ZalnoRo.ExpressApp.Module.Helpers
{
    public static class NumberHelper
    {
        private static readonly string[] Ones = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten",
            "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
        private static readonly string[] Tens = { "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };
        /// <summary>
        /// Scale names for each group of thousands, so the index is the group's position counted
        /// from the right.
        /// </summary>
        private static readonly string[] Scales = { "", " Thousand", " Million", " Billion" };

        /// <summary>
        /// The amount as written on a check: 1234.5 gives "One Thousand Two Hundred Thirty-Four and
        /// 50/100". The cents are rounded with the given mode.
        /// </summary>
        public static string NumberToCurrencyText(decimal amount, MidpointRounding rounding)
        {
            // Rounding first keeps the cents cast exact: 12.345 gives 34 cents with ToEven and 35
            // with AwayFromZero. A negative amount gets Minus after rounding.
            amount = Math.Round(amount, 2, rounding);
            var negative = amount < 0;
            amount = Math.Abs(amount);
            var dollars = (long)Math.Floor(amount);
            var cents = (int)((amount - dollars) * 100);
            var text = $"{NumberToText(dollars)} and {cents:00}/100";
            return negative ? "Minus " + text : text;
        }

        private static string NumberToText(long number)
        {
            if (number == 0)
            {
                return Ones[0];
            }

            var text = string.Empty;
            // Takes groups of three digits from the right and puts each in front, so higher scales
            // come first. Zero groups are skipped, e.g. 2005017 gives Two Million Five Thousand
            // Seventeen.
            for (var scale = 0; number > 0; scale++, number /= 1000)
            {
                var group = (int)(number % 1000);
                if (group > 0)
                {
                    text = (GroupToText(group) + Scales[scale] + " " + text).Trim();
                }
            }
            return text;
        }

        private static string GroupToText(int number)
        {
            var text = string.Empty;
            if (number >= 100)
            {
                text = Ones[number / 100] + " Hundred";
                number %= 100;
            }
            if (number >= 20)
            {
                // From twenty up, tens and ones are joined with a hyphen; below twenty Ones is
                // used directly, e.g. 305 gives Three Hundred Five.
                text += " " + Tens[number / 10] + (number % 10 > 0 ? "-" + Ones[number % 10] : "");
            }
            else if (number > 0)
            {
                text += " " + Ones[number];
            }
            return text.Trim();
        }
    }
}

/*
 * Formats inches as whole inches plus a reduced fraction of at most 64ths.
 */
using System;

namespace ZalnoRo.ExpressApp.Module.Helpers
{
    public static class FractionHelper
    {
        private const int Denominator = 64;

        /// <summary>
        /// Inches to the nearest 1/64 in lowest terms, such as 0.3125 to 5/16" and 1.25 to 1 1/4".
        /// </summary>
        public static string DecimalToFractionalInches(double inches)
        {
            // Rounds to whole 64ths with halves away from zero: 0.999 becomes 64, so it prints as
            // 1".
            var sixtyFourths = (int)Math.Round(inches * Denominator, MidpointRounding.AwayFromZero);
            var whole = sixtyFourths / Denominator;
            var numerator = sixtyFourths % Denominator;
            var denominator = Denominator;
            // Halving while the numerator is even reduces the fraction, e.g. 40/64 becomes 5/8; a
            // zero numerator skips the loop.
            while (numerator > 0 && numerator % 2 == 0)
            {
                numerator /= 2;
                denominator /= 2;
            }

            if (numerator == 0)
            {
                return $"{whole}\"";
            }
            return whole > 0 ? $"{whole} {numerator}/{denominator}\"" : $"{numerator}/{denominator}\"";
        }
    }
}

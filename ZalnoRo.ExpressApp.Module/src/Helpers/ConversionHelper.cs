/*
 * Converts between millimetres and inches by the exact 25.4 factor, rounding to the given number
 * of digits; e.g. 10 mm at 2 digits gives 0.39.
 */
using System;

namespace ZalnoRo.ExpressApp.Module.Helpers
{
    public static class ConversionHelper
    {
        private const double MillimetersPerInch = 25.4;

        public static double MillimetersToInches(double millimeters, int digits)
        {
            return Math.Round(millimeters / MillimetersPerInch, digits);
        }

        public static double InchesToMillimeters(double inches, int digits)
        {
            return Math.Round(inches * MillimetersPerInch, digits);
        }
    }
}

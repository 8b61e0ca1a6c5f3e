using System;

namespace ZalnoRo.ExpressApp.Module.Helpers
{
    public static class CommissionHelper
    {
        /// <summary>
        /// A fixed commission is paid once for each unit.
        /// </summary>
        public static decimal GetDollarCommissionAmount(decimal commissionAmount, double quantity)
        {
            return commissionAmount * (decimal)quantity;
        }

        /// <summary>
        /// A percent commission is the fraction (0.40 for 40%) of the amount, to the cent.
        /// </summary>
        public static decimal GetPercentCommissionAmount(decimal amount, decimal commissionFraction)
        {
            return Math.Round(amount * commissionFraction, 2, MidpointRounding.ToEven);
        }
    }
}

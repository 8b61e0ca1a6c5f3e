using System;
using ZalnoRo.ExpressApp.Module.Entities;

namespace ZalnoRo.ExpressApp.Module.Helpers
{
    public static class DiscountHelper
    {
        /// <summary>
        /// The discount on a line. A percent discount is the fraction (0.10 for 10%) of price ×
        /// quantity; a quantity of 0 means the price is already the line amount. A fixed discount
        /// is the dollar amount for the whole line. None gives 0.
        /// </summary>
        public static decimal GetDiscountAmount(decimal price, double quantity, DiscountType discountType, decimal discountFraction, decimal discountDollar)
        {
            switch (discountType)
            {
                case DiscountType.Percent:
                    var lineAmount = quantity == 0 ? price : price * (decimal)quantity;
                    return Math.Round(lineAmount * discountFraction, 2, MidpointRounding.ToEven);
                case DiscountType.Dollar:
                    return discountDollar;
                default:
                    return 0m;
            }
        }
    }
}

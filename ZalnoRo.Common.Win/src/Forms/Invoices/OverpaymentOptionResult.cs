/*
 * Ways to settle a payment larger than the amount due.
 */
namespace ZalnoRo.Common.Win.Forms.Invoices
{
    public enum OverpaymentOptionResult
    {
        Change,
        FullTip,
        FullTipCash,
        Split,
        InStoreCredit,
        Refund,
        Cancel,
    }
}

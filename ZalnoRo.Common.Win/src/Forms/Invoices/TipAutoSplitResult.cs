/*
 * Whether a tip is split evenly or by percentage.
 */
namespace ZalnoRo.Common.Win.Forms.Invoices
{
    public enum TipAutoSplitResult
    {
        Even,
        Percentage
    }
}

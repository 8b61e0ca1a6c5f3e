/*
 * Holds the outcome of a refund: a success flag and a reason text.
 */
namespace ZalnoRo.ExpressApp.Module.Win.ViewControllers
{
    public class RefundResult
    {
        public bool Success { get; set; }
        public string SuccessReason { get; set; }
    }
}

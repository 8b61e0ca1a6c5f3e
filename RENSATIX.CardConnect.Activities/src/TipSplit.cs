/*
 * Input and output shapes for split tipping: the name and base amount each person is prompted
 * with, and the tip each gave.
 */
namespace RENSATIX.CardConnect.Activities
{
    public class TipSplit
    {
        public string Id { get; set; }
        public string DisplayName { get; set; }
        public decimal? Contribution { get; set; }
    }

    public class TipSplitResult
    {
        public string Id { get; set; }
        public decimal Amount { get; set; }
    }
}

/*
 * Base for step results, carrying only an ID string.
 */
namespace ZalnoRo.Common.Win.Signature
{
    public class SignaturePadStepResultBase
    {
        public string ID { get; set; }
    }
}

/*
 * Base for pad steps, holding an ID and the step's display text.
 */
namespace ZalnoRo.Common.Win.Signature
{
    public class SignaturePadStepBase
    {
        public string ID { get; set; }
        public string StepDisplayText { get; set; }      
    }
}

/*
 * A step that adds only a Text string to the base.
 */
namespace ZalnoRo.Common.Win.Signature
{
    public class SignaturePadTextStep : SignaturePadStepBase
    {
        public string Text { get; set; }      
     
    }
}

/*
 * Holds a signing step's result as image and data byte arrays, plus the inherited ID.
 */
namespace ZalnoRo.Common.Win.Signature
{
    public class SignaturePadSignStepResult:SignaturePadStepResultBase
    {
        public byte[] SignatureImage { get; set; }
        public byte[] SignatureData { get; set; }    
        public SignaturePadSignStepResult()
        {
        }
    }
}

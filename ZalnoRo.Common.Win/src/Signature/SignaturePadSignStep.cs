/*
 * Describes a signing step: signer, reason and named hash data, extending the base step's ID and
 * display text.
 */
namespace ZalnoRo.Common.Win.Signature
{
    public class SignaturePadSignStep : SignaturePadStepBase
    {
        public string Who { get; set; }
        public string Why { get; set; }

        //the hash data
        public string HashData { get; set; }
        public string HashDataName { get; set; }

        public SignaturePadSignStep()
        {           
        }
    }
}

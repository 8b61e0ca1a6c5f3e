/*
 * Plain holder pairing a signature's image bytes with its data bytes.
 */
namespace ZalnoRo.ExpressApp.Module.Services
{
    public class DepositSignatureResult
    {
        public byte[] SignatureImage { get; set; }
        public byte[] SignatureData { get; set; }
    }
}

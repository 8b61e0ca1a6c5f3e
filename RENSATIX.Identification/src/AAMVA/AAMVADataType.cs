/*
 * Tells whether AAMVA data comes from a barcode or a magnetic stripe.
 */
namespace RENSATIX.Identification.AAMVA
{
    internal enum AAMVADataType
    {
        Barcode,
        Magstripe
    }
}

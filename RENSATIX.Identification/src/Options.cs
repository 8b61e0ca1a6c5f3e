/*
 * Static settings shared across the whole process. By default the legacy FL magstripe number
 * switch is off and the other two switches are on.
 */
using RENSATIX.Identification.AAMVA.Barcode;

namespace RENSATIX.Identification
{
    public static class Options
    {
        public static bool UseLegacyFLMagstripeDLNumber { get; set; } = false;
        public static bool RemoveNoneMiddleName { get; set; } = true;
        public static bool RemoveTrailingPostalCodeZeros { get; set; } = true;
    }
}

using System;

namespace ZalnoRo.ExpressApp.Module.Helpers
{
    public static class StringHelper
    {
        /// <summary>
        /// Turns a CaPiTaLiZed WoRD into Capitalized Word
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToTitleCase(this string value)
        {
            // Lower-casing first is needed because ToTitleCase leaves all-capital words as they
            // are.
            if(value != null)
            {
                return System.Globalization.CultureInfo.CurrentCulture
                    .TextInfo.ToTitleCase(value.ToLower(System.Globalization.CultureInfo.CurrentCulture));
            }

            return null;            
        }

        /// <summary>
        /// Turns a CaPiTaLiZed WoRD into Capitalized Word using an invariant culture
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToTitleCaseInvariant(this string value)
        {
            if (value != null)
            {
                return System.Globalization.CultureInfo.InvariantCulture
                    .TextInfo.ToTitleCase(value.ToLowerInvariant());
            }

            return null;
        }

        /// <summary>
        /// Throws on a null source; a length over the source's length returns it unchanged.
        /// </summary>
        public static string Truncate(string source, int length)
        {
            if (source.Length > length)
            {
                source = source.Substring(0, length);
            }

            return source;
        }

    }
}

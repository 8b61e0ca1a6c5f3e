/*
 * Holds the header pattern, whose groups give a one-digit user code and a five-digit iin, and the
 * element pattern, whose groups split each line into a code and its data.
 */
namespace RENSATIX.Identification.AAMVA.Barcode
{
    internal class Constants
    {
        #region Constructors

        public Constants()
        {
        }

        #endregion Constructors

        #region Protected Internal Fields

        protected internal static readonly string IINREGEX = @"(?s)(ANSI\s?|AAMVA)(?<UserCode>\d)(?<iin>\d{5})";

        protected internal static readonly string DATA_REGEX = @"(?<Code>(?:DL)?D[\w]{2})(?<Data>.*)";

        #endregion Protected Internal Fields
    }
}

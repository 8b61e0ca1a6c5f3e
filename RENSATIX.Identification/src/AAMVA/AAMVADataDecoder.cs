/*
 * Defines the contract for turning raw card text into an AAMVAData: one abstract getter per field
 * that takes the text and returns that field. ReadData builds the whole record, and
 * CompleteBirthAndExpirationDates takes both dates by reference so an implementation can adjust
 * them together. The getters are internal abstract, so only types in this assembly, such as the
 * state shims, can override them. GetCountry is the only concrete member and is shared by every
 * subclass.
 */
using System;

namespace RENSATIX.Identification.AAMVA
{
    public abstract class AAMVADataDecoder
    {
        internal abstract string GetState(string text);
        internal abstract string GetCity(string text);
        internal abstract string GetFirstName(string text);
        internal abstract string GetMiddleName(string text);
        internal abstract string GetLastName(string text);
        internal abstract string GetSuffix(string text);
        internal abstract string GetAddress(string text);
        internal abstract char GetUserCode(string text);
        internal abstract string GetUserId(string text);
        internal abstract string GetDriversLicenseNumber(string text);
        internal abstract DateTime GetExpirationDate(string text);
        internal abstract DateTime GetBirthDate(string text);
        internal abstract string GetDriversLicenseNumber2(string text);
        internal abstract char GetTemplateVersion(string text);
        internal abstract char GetSecurityVersion(string text);
        internal abstract string GetPostalCode(string text);
        internal abstract string GetClass(string text);
        internal abstract string GetRestrictions(string text);
        internal abstract string GetEndorsements(string text);
        internal abstract char GetSex(string text);
        internal abstract string GetHeight(string text);
        internal abstract string GetWeight(string text);
        internal abstract string GetHairColor(string text);
        internal abstract string GetEyeColor(string text);
        internal abstract string GetUtility(string text);
        internal abstract string GetReserved(string text);
        internal abstract string GetErrorCorrection(string text);
        internal abstract string GetSecurity(string text);

        public abstract AAMVAData ReadData(string data);

        internal abstract void CompleteBirthAndExpirationDates(ref DateTime birthDate, ref DateTime expirationDate);

        /// <summary>
        /// Compares the exact iin string against fixed lists. The twelve codes in the first group
        /// give "CA" and the two in the second give "MX". Anything else, including null or an
        /// unlisted code, gives "US". For example, "36057" returns "MX" and "36010" returns "US".
        /// </summary>
        public string GetCountry(string iin)
        {
            switch (iin)
            {
                case "04432":
                case "36028":
                case "36048":
                case "36017":
                case "36016":
                case "36013":
                case "04433":
                case "36012":
                case "04426":
                case "04428":
                case "36044":
                case "04429":
                    return "CA";
                case "36056":
                case "36057":
                    return "MX";
                default:
                    return "US";
            }
        }
    }
}

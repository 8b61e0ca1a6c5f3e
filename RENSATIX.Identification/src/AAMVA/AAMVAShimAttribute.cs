/*
 * Marks a decoder class with the iin and card type it handles. IdentificationReader.GetCardReader
 * reads these attributes by reflection to pick a decoder.
 */
using System;

namespace RENSATIX.Identification.AAMVA
{
    /// <summary>
    /// AllowMultiple lets one class carry several of these attributes, and a match on any one of
    /// them selects the class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    internal sealed class AAMVAShimAttribute : Attribute
    {
        readonly string iin;
        string abbreviation;
        string state;

        public string Iin => iin;

        public string Abbreviation
        {
            get => abbreviation;
            set => abbreviation = value;
        }

        public string State
        {
            get => state;
            set => state = value;
        }

        public AAMVADataType CardType { get; set; }

        public AAMVAShimAttribute(string iin)
        {
            this.iin = iin;
        }
    }
}

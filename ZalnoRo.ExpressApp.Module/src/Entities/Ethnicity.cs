/*
 * Ethnicity choices whose XafDisplayName captions carry the full wording shown to users; every
 * member has an explicit number.
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum Ethnicity {
        [XafDisplayName("White")]
        White = 0,
        [XafDisplayName("Hispanic, Latino, or Spanish")]
        Hispanic = 1,
        [XafDisplayName("Black or African American")]
        Black = 2,
        [XafDisplayName("Asian")]
        Asian = 3,
        [XafDisplayName("American Indian or Alaska Native")]
        AmericanIndianAlaskaNative = 4,
        [XafDisplayName("Middle Eastern or North African")]
        MiddleEasternNorthAfrican = 5,
        [XafDisplayName("Native Hawaiian or Other Pacific Islander")]
        HawaiianPacificIslander = 6,
        /// <summary>
        /// Other is fixed at 99, apart from the consecutive values 0 to 6, so adding categories
        /// after the others leaves its number unchanged.
        /// </summary>
        [XafDisplayName("Other")]
        Other = 99
    }
}

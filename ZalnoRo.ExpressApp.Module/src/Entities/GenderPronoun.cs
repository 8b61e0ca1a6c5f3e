/*
 * Pronoun sets with slash-separated captions from XafDisplayName; TheyThemTheir is the zero value.
 */
using DevExpress.ExpressApp.DC;

namespace ZalnoRo.ExpressApp.Module.Entities {
    public enum GenderPronoun {
        [XafDisplayName("They/Them/Theirs")]
        TheyThemTheir,
        [XafDisplayName("She/Her/Hers")]
        SheHerHers,
        [XafDisplayName("He/Him/His")]
        HeHimHis
    }
}

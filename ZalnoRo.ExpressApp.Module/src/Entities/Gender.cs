/*
 * Gender values with ImageName icons; Unspecified is the zero value.
 */
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum Gender {
    [ImageName("Gender_Unspecified")]
    Unspecified,
    [ImageName("Gender_Female")]
    Female,
    [ImageName("Gender_Male")]
    Male
}

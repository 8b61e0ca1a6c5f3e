/*
 * Colored flag markers, each shown with its own ImageName icon; None is the zero value.
 */
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum Flag {
    [ImageName("State_Flag_None")]
    None,
    [ImageName("State_Flag_Blue")]
    Blue,
    [ImageName("State_Flag_Green")]
    Green,
    [ImageName("State_Flag_Yellow")]
    Yellow,
    [ImageName("State_Flag_Red")]
    Red
}

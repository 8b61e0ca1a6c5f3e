/*
 * Severity of a system message, each level shown with its own ImageName icon.
 */
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum SystemMessageType {
    [ImageName("State_SystemMessageType_Info")]
    Info,
    [ImageName("State_SystemMessageType_Warning")]
    Warning,
    [ImageName("State_SystemMessageType_Error")]
    Error
}

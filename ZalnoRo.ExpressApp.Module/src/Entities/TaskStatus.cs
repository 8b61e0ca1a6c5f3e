/*
 * Task progress states with ImageName icons; the first four share their names and values with
 * ServiceStatus.
 */
using DevExpress.Persistent.Base;

namespace ZalnoRo.ExpressApp.Module.Entities;

public enum TaskStatus {
    [ImageName("State_Task_NotStarted")]
    NotStarted,
    [ImageName("State_Task_InProgress")]
    InProgress,
    [ImageName("State_Task_WaitingForSomeoneElse")]
    WaitingForSomeoneElse,
    [ImageName("State_Task_Deferred")]
    Deferred,
    [ImageName("State_Task_Completed")]
    Completed
}

namespace ZalnoRo.Common.Win.Forms.Appointments
{
    /// <summary>
    /// Choices from the free-interval dialog: move the appointment to the slot, step between
    /// intervals, search again, or cancel.
    /// </summary>
    public enum FreeTimeIntervalFoundDialogResult
    {
        Reschedule,
        Previous,
        Next,
        StartOver,
        Cancel,
    }
}

namespace ZalnoRo.Common.Win.Forms.Appointments
{
    /// <summary>
    /// Choices from the free-interval dialog: book the slot, step between intervals, search again,
    /// or cancel.
    /// </summary>
    public enum FreeTimeIntervalFoundDialogResult
    {
        CreateAppointment,
        Previous,
        Next,
        StartOver,
        Cancel,
    }
}

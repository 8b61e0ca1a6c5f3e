namespace RENSATIX.CardConnect
{
    /// <summary>
    /// The one-character respstat of an authorization, refund or void.
    /// </summary>
    public enum AuthorizationResponseStatus
    {
        Approved = 'A',
        Retry = 'B',
        Declined = 'C',
        /// <summary>
        /// A void that the gateway accepts is answered as approved.
        /// </summary>
        VOIDED = Approved
    }
}

namespace RENSATIX.CardConnect.Activities
{
    /// <summary>
    /// How the terminal takes the card: inserted, tapped or swiped, keyed in by hand, or not at all
    /// when an existing gateway transaction is looked up instead.
    /// </summary>
    public enum ReadCardMethod
    {
        EmvSwipe,
        Manual,
        Inquire
    }
}

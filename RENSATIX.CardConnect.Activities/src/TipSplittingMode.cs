namespace RENSATIX.CardConnect.Activities
{
    public enum TipSplittingMode
    {
        /// <summary>
        /// One tip prompt for the whole amount.
        /// </summary>
        None,
        /// <summary>
        /// One tip prompt per tip split, on its contribution.
        /// </summary>
        PerPerson
    }
}

namespace TelraDor
{
    /// <summary>
    /// What a customer owes, in rising order: a customer's status only ever moves up.
    /// </summary>
    public enum T_OWED_STATUS
    {
        NOTHING_OWED,
        MONEY_OWED,
        MONEY_OVERDUE
    }
}

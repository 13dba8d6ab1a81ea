namespace Quaretix.ValleTra.DataConnectors
{
    /// <summary>
    /// What a synchronization with the shop server brings, added up as flags (1 is products).
    /// </summary>
    [System.Flags]
    public enum Synchronization
    {
        Accounts = 2,
        Orders = 4,
        AccountsChanges = 8
    }
}

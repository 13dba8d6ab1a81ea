namespace Quaretix.ValleTra.MoneyConnectors
{
    /// <summary>
    /// How the category levels from Money are ordered in the shop.
    /// </summary>
    public enum LevelOrdering
    {
        None
    }
}

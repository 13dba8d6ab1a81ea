namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer
{
    /// <summary>
    /// Indication of equality, lower: foreign data {::} interchange database {::} local data
    /// </summary>
    public enum UseableRules
    {
        /// <summary>only a new</summary>
        Always,
        /// <summary>only updated entity</summary>
        OnlyNew,
        /// <summary>only new entities</summary>
        OnlyUpdate,
        /// <summary>no transfers ignore all</summary>
        None
    }
}

namespace Quaretix.ValleTra.DataConnectors
{
    /// <summary>
    /// Specific handling of service line
    /// </summary>
    public enum ServicesAsOrderItem
    {
        /// <summary>
        /// Always include Service entity as order item.
        /// </summary>
        Always,
        /// <summary>
        /// Never import Service entity as order item.
        /// </summary>
        Never,
        /// <summary>
        /// Import Service with a specific value ie. not zero price for shipment.
        /// </summary>
        OnlyWithValue
    }
}

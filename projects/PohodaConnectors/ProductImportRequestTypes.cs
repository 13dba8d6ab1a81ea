namespace Quaretix.ValleTra.PohodaConnectors
{
    /// <summary>
    /// Which stock items the product import asks POHODA for.
    /// </summary>
    public enum ProductImportRequestTypes
    {
        /// <summary>Every stock item.</summary>
        All,
        /// <summary>The items marked for the internet shop.</summary>
        Internet,
        /// <summary>The items of the storage named by ProductImportRequestValue.</summary>
        Storage
    }
}

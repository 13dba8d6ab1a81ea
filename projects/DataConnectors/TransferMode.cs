namespace Quaretix.ValleTra.DataConnectors
{
    /// <summary>
    /// Transfer Mode for further processing of transfered item.
    /// </summary>
    public enum TransferMode
    {
        /// <summary>
        /// Mode is not specified.
        /// </summary>
        Undefine = 0,
        /// <summary>Mode propoerty Insert</summary>
        Insert = 1,
        /// <summary>Mode propoerty Update</summary>
        Update = 2,
        /// <summary>Mode propoerty Delete</summary>
        Delete = 3,
        AllMode = Insert, BindMode = Update
    }
}

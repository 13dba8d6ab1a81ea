namespace Quaretix.ValleTra.DataConnectors.DataExchangeLayer
{
    /// <summary>
    /// Used for local items types mapping.
    /// </summary>
    public enum MetadataTypes
    {
        /// <summary>Uknow type.</summary>
        Uknow,
        /// <summary>IniFile type.</summary>
        IniFile,
        /// <summary>LogFile type.</summary>
        LogFile,
        /// <summary>LogFolder type.</summary>
        LogFolder,
        ApplicationCommandLine,
        ApplicationStatusFile,
        ApplicationResultFolder
    }
}

namespace Quaretix.ValleTra.DataConnectors.Log
{
    /// <summary>
    /// Sub-directories in which content backup files are stored.
    /// </summary>
    public enum BackupFolder
    {
        /// <summary>This zero based enumeration is the index StyleSheet of LogManager._ - no item indicates backup was disabled.</summary>
        StyleSheet,
        /// <summary>This zero based enumeration is the index SourceFiles of LogManager._ - no item indicates backup was disabled.</summary>
        SourceFiles,
        /// <summary>This zero based enumeration is the index TargetFiles of LogManager._ - no item indicates backup was disabled.</summary>
        TargetFiles,
        /// <summary>This zero based enumeration is the index Miscellaneously of LogManager._ - no item indicates backup was disabled.</summary>
        Miscellaneously,
        BackupLog,
        Temp,
        Gui,
        RowData
    }
}

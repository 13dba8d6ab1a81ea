namespace Quaretix.ValleTra.Misc.FileLog {
    /// <summary>
    /// Threshold and message priority of FileLog, ordered from least to most severe; a message is
    /// written when its priority is at or above the threshold. NONE is int.MaxValue, the value
    /// FileLog.Write(string) tests for, and as a threshold it turns logging off.
    /// </summary>
    public enum LoggingPriority {
        NORMAL = 0,
        NONE = int.MaxValue
    }
}

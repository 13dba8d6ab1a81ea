using System;

namespace Quaretix.ValleTra.DataConnectors.Log
{
    /// <summary>
    /// Type of a logged message.
    /// </summary>
    public enum MessageType
    {
        /// <summary>Information message.</summary>
        Info,
        /// <summary>Warning message.</summary>
        Warning,
        /// <summary>Error message.</summary>
        Error,
        Exception = Error, DataRequestError = Error
    }
}

using System;
using Quaretix.ValleTra.DataConnectors.Configurations;

namespace Quaretix.ValleTra.DataConnectors.Log
{
    /// <summary>
    /// Represents which task of application is specified so as to be logged.
    /// </summary>
    public enum Action
    {
        /// <summary>
        /// Export task
        /// </summary>
        Export,
        /// <summary>
        /// Import task
        /// </summary>
        Import
    }
}

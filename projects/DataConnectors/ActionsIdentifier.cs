using System;

namespace Quaretix.ValleTra.DataConnectors
{
    /// <summary>
    /// Generic ID of action context.
    /// </summary>
    public enum ActionsIdentifier
    {
        /// <summary>
        /// Identification part of Initialize DataConnector.
        /// </summary>
        InitConnector = 0,
        /// <summary>
        /// Identification part of convert default to nonspecific Entity objects 
        /// </summary>
        Convert = 1,
        /// <summary>
        /// Identification part of Export action
        /// </summary>
        Export = 2,
        /// <summary>
        /// Identification part of Import action.
        /// </summary>
        Import = 3,
        /// <summary>
        /// Identification part of transform action event.
        /// </summary>
        TransformData = 4,
        /// <summary>
        /// Identification part of Select action data provider.
        /// </summary>
        DataProviderSelectData = 5,
        /// <summary>
        /// Identification part of Update action data provider.
        /// </summary>
        DataProviderUpdateData = 6
    }
}
